/*
 * Read-only settings chosen for one pin pad: language culture, country, model, terminal ID,
 * numeric currency code, serial port and baud rate, and client ID and secret.
 */
using System.Globalization;
using Common.Enums;
using PinPadService.Enums;

namespace PinPadService.Interfaces
{
    public interface ISelectedSettingsPinPad
    {
        CultureInfo Language { get; }
        SupportedCountriesEnum SupportedCountriesEnum { get; }
        SupportedPinPadsEnum PinPadName { get; }
        string TerminalID { get; }
        int CurrenciCode { get; }
        string PortName { get; }
        int BaudRateConnection { get; }
        string ClientID { get; }
        string ClientSecret { get; }
    }
}
