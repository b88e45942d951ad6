/*
 * Holds at most one TCP connection to a fixed host, and reconnects on another port when a write
 * names a port other than the one in use. Open connects to the configured port only when one is
 * set and nothing is connected yet. Write(data, port) reconnects if needed and then sends. Read
 * and ReadByte block on the stream until bytes arrive, so a caller that needs a time limit must
 * wrap them.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Common.Enums;
using Common.Interfaces;

namespace Common.Communicators
{
    /// <summary>
    /// A pin pad on the LAN, at its host and on the port of its configuration or the one that a command names
    /// </summary>
    public class TcpCommunicator : ICommunicator
    {
        private readonly string host;
        private readonly int defaultPort;
        private TcpClient client;
        /// <summary>
        /// This is the port of the live connection, set only after a connect succeeds. Write(data,
        /// port) compares against it to decide whether to reconnect.
        /// </summary>
        private int connectedPort;

        public TcpCommunicator(string host, int defaultPort)
        {
            this.host = host;
            this.defaultPort = defaultPort;
        }

        public void Open()
        {
            // A default port of zero or less means none is configured, so no connection is made
            // until a Write names a port.
            if (this.client == null && this.defaultPort > 0)
            {
                this.Connect(this.defaultPort);
            }
        }

        public void Close()
        {
            this.client?.Close();
            this.client = null;
        }

        public void Write(byte[] data)
        {
            this.client.GetStream().Write(data, 0, data.Length);
        }

        public void Write(byte[] data, int port)
        {
            // For example, if the connection is on 4000, a write for 4001 closes it and reconnects
            // on 4001. A second write for 4001 then reuses that connection.
            if (this.client == null || this.connectedPort != port)
            {
                this.Close();
                this.Connect(port);
            }

            this.Write(data);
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
            var buffer = new byte[this.client.ReceiveBufferSize];
            // Returns after a single stream read of up to ReceiveBufferSize bytes, so a longer
            // message, or one split across packets, may arrive in pieces. A count of zero, when
            // the peer has closed, yields an empty array.
            var count = this.client.GetStream().Read(buffer, 0, buffer.Length);
            Array.Resize(ref buffer, count);
            return buffer;
        }

        public int ReadByte()
        {
            // Returns -1 once the stream has ended.
            return this.client.GetStream().ReadByte();
        }

        private void Connect(int port)
        {
            this.client = new TcpClient();
            try
            {
                this.client.Connect(this.host, port);
            }
            catch (SocketException)
            {
                // Clearing the client keeps later calls from using a half-made connection, and the
                // exception still reaches the caller.
                this.Close();
                throw;
            }

            this.connectedPort = port;
        }
    }
}
