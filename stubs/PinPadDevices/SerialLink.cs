// Stand-in side of a serial line: the far end of a socat pseudo-terminal pair.
using System.IO.Ports;

namespace PinPadDevices
{
    /// <summary>
    /// The terminal's end of a serial line
    /// </summary>
    public class SerialLink : IDisposable
    {
        private readonly SerialPort port;

        public SerialLink(string portName)
        {
            this.port = new SerialPort(portName) { ReadTimeout = SerialPort.InfiniteTimeout };
            this.port.Open();
        }

        public int ReadByte() => this.port.ReadByte();

        public byte[] ReadBytes(int count)
        {
            var bytes = new byte[count];
            for (var i = 0; i < count; i++)
            {
                bytes[i] = (byte)this.port.ReadByte();
            }

            return bytes;
        }

        public void Write(params byte[] data) => this.port.Write(data, 0, data.Length);

        public void Dispose() => this.port.Dispose();
    }
}
