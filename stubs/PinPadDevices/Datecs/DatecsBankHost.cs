// Stand-in for the bank host that a Datecs BluePad / BlueCash terminal reaches through the cash register's socket.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace PinPadDevices.Datecs
{
    /// <summary>
    /// Answers each message "TYPE;AMOUNT;REFERENCE;AUTHCODE" (amount in minor units) with "APPROVED CODE" or "DECLINED"
    /// </summary>
    public sealed class DatecsBankHost : IDisposable
    {
        /// <summary>
        /// Amounts above 1000.00 are declined
        /// </summary>
        public const long Limit = 100000;

        private readonly TcpListener listener;

        public DatecsBankHost(int port)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
            this.listener.Start();
            this.Port = ((IPEndPoint)this.listener.LocalEndpoint).Port;
        }

        public int Port { get; }

        public void Start() => new Thread(this.Serve) { IsBackground = true }.Start();

        public void Dispose() => this.listener.Stop();

        private void Serve()
        {
            while (true)
            {
                try
                {
                    using var client = this.listener.AcceptTcpClient();
                    var stream = client.GetStream();
                    var message = new StreamReader(stream, Encoding.ASCII).ReadLine() ?? string.Empty;
                    var answer = Answer(message.Split(';'));
                    Console.WriteLine($"bank host: {message} -> {answer}");
                    stream.Write(Encoding.ASCII.GetBytes(answer + "\n"));
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        private static string Answer(string[] fields)
        {
            var amount = long.Parse(fields[1]);
            if (amount > Limit)
            {
                return "DECLINED";
            }

            // a void or a finish keeps the code of the transaction it refers to; a new one gets a code from its reference and amount
            return "APPROVED " + (fields[3].Length > 0 ? fields[3] : (100000 + (long.Parse(fields[2]) * 7919 + amount) % 900000).ToString());
        }
    }
}
