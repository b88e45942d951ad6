/*
 * Default connection settings of a pin pad, one class per connection kind, stored as the values of
 * a configuration's SupportedCommunication. The factory casts the LAN and HTTP entries to read
 * their port and reads line settings from the serial entry. Serial defaults are 8 data bits, no
 * parity and one stop bit.
 */
using Common.Enums;
using Common.Interfaces;

namespace Common.Models
{
    public class SerialDefaultConfiguration : IConfiguration
    {
        /// <summary>
        /// Text: the example passes it to int.Parse, so it must hold digits.
        /// </summary>
        public string BaudRate { get; set; }
        public int DataBits { get; set; } = 8;
        public ParityEnum Parity { get; set; } = ParityEnum.NONE;
        public StopBitsEnum StopBits { get; set; } = StopBitsEnum.One;
    }

    public class LanDefaultConfiguration : IConfiguration
    {
        public int Port { get; set; }
    }

    public class HttpDefaultConfiguration : IConfiguration
    {
        public int Port { get; set; }
    }

    /// <summary>
    /// USB CDC: the pin pad appears as a serial port
    /// </summary>
    public class SDCDefaultConfiguration : IConfiguration
    {
    }

    public class ComDllDefaultConfiguration : IConfiguration
    {
        public string TerminalID { get; set; }
        public int CurrencyCode { get; set; }
    }

    public class APIDefaultConfiguration : IConfiguration
    {
    }
}
