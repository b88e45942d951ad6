/*
 * Keeps at most one TCP connection to a host and reports connect and write failures as false
 * instead of throwing. Open drops any earlier connection before dialling, and Close can be called
 * any number of times. ReadResponse waits only briefly, so a caller can loop on it and treat an
 * empty array as "nothing yet".
 */
using System;
using System.Net.Sockets;
using Common.Interfaces;

namespace Common.Communicators
{
    /// <summary>
    /// The TCP socket that a pin pad asks the cash register to open to its bank host
    /// </summary>
    public class SocketCommunicator : ISocketCommunicator
    {
        /// <summary>
        /// 0.1 s is how long ReadResponse waits for data before it answers with an empty array.
        /// </summary>
        private const int ReadWaitMicroseconds = 100000;
        private TcpClient client;

        public bool Open(string address, int port)
        {
            try
            {
                // Closing first makes a second Open replace the old connection instead of leaving
                // it open beside the new one.
                this.Close();
                this.client = new TcpClient();
                this.client.Connect(address, port);
                return true;
            }
            catch (SocketException)
            {
                // After a failed connect, client is null, so ReadResponse then returns an empty
                // array instead of touching a dead socket.
                this.Close();
                return false;
            }
        }

        public bool Close()
        {
            this.client?.Close();
            this.client = null;
            return true;
        }

        public bool Write(byte[] data)
        {
            try
            {
                this.client.GetStream().Write(data, 0, data.Length);
                return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// What the host sent, or nothing when it sent nothing for a while
        /// </summary>
        public byte[] ReadResponse()
        {
            var socket = this.client?.Client;
            try
            {
                // Poll is true both when data is waiting and when the peer has closed. Available
                // being zero separates the two cases, so a silent host and a closed connection
                // both give an empty array.
                if (socket == null || !socket.Poll(ReadWaitMicroseconds, SelectMode.SelectRead) || socket.Available == 0)
                {
                    return new byte[0];
                }

                var buffer = new byte[socket.Available];
                var count = socket.Receive(buffer);
                // Receive may return fewer bytes than Available reported, so the buffer is cut to
                // the count actually read.
                Array.Resize(ref buffer, count);
                return buffer;
            }
            catch (ObjectDisposedException)
            {
                return new byte[0];
            }
        }
    }
}
