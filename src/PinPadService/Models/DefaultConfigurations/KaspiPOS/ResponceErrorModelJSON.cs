/*
 * Carries one message string, the text of an error response.
 */
namespace PinPadService.Models.DefaultConfigurations.KaspiPOS
{
    public class ResponceErrorModelJSON 
    {
        public string message { get; set; }
    }
}
