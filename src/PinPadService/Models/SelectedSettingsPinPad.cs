/*
 * Mutable settings for choosing and connecting a pin pad. Defaults are the culture named bg,
 * currency code 975, a baud rate of 115200, and empty strings for the terminal ID, port and client
 * credentials.
 */
using Common.Enums;
using PinPadService.Enums;
using PinPadService.Interfaces;
using System.Globalization;

namespace PinPadService.Models
{
  public class SelectedSettingsPinPad : ISelectedSettingsPinPad
  {
    public SupportedCountriesEnum SupportedCountriesEnum { get; set; }
    public SupportedPinPadsEnum PinPadName { get; set; }
    public CultureInfo Language { get; set; } = new CultureInfo("bg");
    public string TerminalID { get; set; } = string.Empty;
    public int CurrenciCode { get; set; } = 975;
    public string PortName { get; set; } = string.Empty;
    public int BaudRateConnection { get; set; } = 115200;
    public string ClientID { get; set; } = string.Empty;
    public string ClientSecret { get; set; } = string.Empty;
  }
}
