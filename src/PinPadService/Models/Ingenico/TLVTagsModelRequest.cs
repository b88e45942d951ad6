/*
 * Plain holder for TLV request data: message type, tag bytes, length, format byte and port.
 */
namespace PinPadService.Models.Ingenico
{
    public class TLVTagsModelRequest
    {
       public int TypeMessage { get; set; }
       public byte[] TagValue { get; set; }
       public int TagLength { get; set; }
       public byte TagFormat { get; set; }
       public int port { get; set; }
    }
}
