/*
 * Read-only device identity strings: model name, serial number, firmware version, terminal ID and
 * mode.
 */
namespace PinPadService.Interfaces
{
    public interface IPinPadInfo
    {
        string ModelName { get; }
        string SerialNumber { get; }
        string FirmwareVersion { get;  }
        string TerminalID { get; }
        string Mode { get; }
    }
}
