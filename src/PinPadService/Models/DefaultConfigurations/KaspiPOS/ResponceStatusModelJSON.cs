/*
 * Carries a process id and a status, both held as strings.
 */
namespace PinPadService.Models.DefaultConfigurations.KaspiPOS
{
    public class ResponceStatusModelJSON
    {
        public string processID { get; set; }
        public string status { get; set; }
    }
}
