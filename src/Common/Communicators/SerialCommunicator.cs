/*
 * Talks to a pin pad through a SerialPort built from the port name, the baud rate and the pin
 * pad's parity, data and stop bits. Open discards bytes that were already waiting. Write sends raw
 * bytes. Read blocks for the first byte of the answer, then takes whatever else has already
 * arrived. The other Write overloads throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using Common.Enums;
using Common.Interfaces;
using Common.Models;

namespace Common.Communicators
{
    /// <summary>
    /// A pin pad on a serial port: RS-232, USB CDC and Bluetooth pin pads all appear as one
    /// </summary>
    public class SerialCommunicator : ICommunicator
    {
        private readonly SerialPort port;

        public SerialCommunicator(string portName, int baudRate, SerialDefaultConfiguration configuration)
        {
            // Parity is matched by name ignoring case, so EVEN becomes Parity.Even. Any stop bits
            // value other than Two becomes one stop bit.
            this.port = new SerialPort(
                portName,
                baudRate,
                (Parity)Enum.Parse(typeof(Parity), configuration.Parity.ToString(), true),
                configuration.DataBits,
                configuration.StopBits == StopBitsEnum.Two ? StopBits.Two : StopBits.One);
        }

        public void Open()
        {
            if (!this.port.IsOpen)
            {
                this.port.Open();
                // Clearing the input buffer after opening means a read sees only bytes that arrive
                // from then on.
                this.port.DiscardInBuffer();
            }
        }

        public void Close()
        {
            if (this.port.IsOpen)
            {
                this.port.Close();
            }
        }

        public void Write(byte[] data)
        {
            this.port.Write(data, 0, data.Length);
        }

        public void Write(byte[] data, int port)
        {
            throw new NotSupportedException();
        }

        public void Write(Dictionary<HttpRequestHeader, string> headers, RequestMethodEnum method, string url, byte[] body = null)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Waits for the pin pad and returns the bytes that it sent
        /// </summary>
        public byte[] Read()
        {
            // The first ReadByte waits for data. The loop then takes only bytes already buffered,
            // so a frame that arrives in pieces can be split across calls.
            var bytes = new List<byte> { (byte)this.port.ReadByte() };
            while (this.port.BytesToRead > 0)
            {
                bytes.Add((byte)this.port.ReadByte());
            }

            return bytes.ToArray();
        }

        public int ReadByte()
        {
            return this.port.ReadByte();
        }
    }
}
