// Stand-in for a Viva Wallet Paydroid/Prolin terminal on the LAN: '|'-separated messages on 127.0.0.1:8580.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace PinPadDevices.VivaWallet
{
    /// <summary>
    /// Greets each connection with txReady and its sequence number, then answers sale and last-receipt requests.
    /// A sale whose amount ends in .51 is declined with response code 51; the last-receipt status is the code of the last sale.
    /// </summary>
    public sealed class VivaWalletLanTerminal : IStandIn, IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 8580);
        private int sequence = 100;
        private int reference;
        private string lastCode = "NO";
        private string[] lastSale;

        public string Mode => "vivawallet-lan";

        public string Usage => "(a Viva Wallet terminal on 127.0.0.1:8580)";

        public void Run(string[] args)
        {
            this.Start();
            Console.WriteLine("Viva Wallet terminal on 127.0.0.1:8580");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            this.listener.Start();
            Task.Run(this.Serve);
        }

        public void Dispose()
        {
            this.listener.Stop();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = this.listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // stopped
                }

                using (client)
                {
                    try
                    {
                        this.Talk(client.GetStream());
                    }
                    catch (IOException)
                    {
                        // the cash register hung up
                    }
                }
            }
        }

        private void Talk(NetworkStream stream)
        {
            while (true)
            {
                Send(stream, "000", "00", this.sequence.ToString("D6"));
                var request = Receive(stream);
                this.sequence = int.Parse(request[1]);
                if (request[2] == "700")
                {
                    Send(stream, request[1], "700", this.lastCode);
                    if (this.lastCode == "00")
                    {
                        Send(stream, this.lastSale);
                    }

                    continue;
                }

                var declined = decimal.Parse(request[5], CultureInfo.InvariantCulture) % 1 == 0.51m;
                this.reference++;
                this.lastCode = declined ? "51" : "00";
                this.lastSale = new[]
                {
                    request[1], "200", "00", this.lastCode, declined ? "DECLINED" : "APPROVED", "VISA", "411111******1111",
                    this.reference.ToString("D12"), declined ? string.Empty : (this.reference * 7919 % 1000000).ToString("D6"), "001",
                    request[5], request[6], "0.00", "", "", "", "", "", "16004321", (9000 + this.reference).ToString(), "", "", "", "", "",
                    "VISA CARDHOLDER", "", "", request[4].Trim(), DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture), "SALE",
                };
                Send(stream, this.lastSale);
            }
        }

        /// <summary>
        /// The fields of a request: its four-digit length counts the characters after it
        /// </summary>
        private static string[] Receive(NetworkStream stream)
        {
            var length = new byte[4];
            stream.ReadExactly(length);
            var body = new byte[int.Parse(Encoding.ASCII.GetString(length))];
            stream.ReadExactly(body);
            return (Encoding.ASCII.GetString(length) + Encoding.ASCII.GetString(body)).Split('|');
        }

        /// <summary>
        /// One message, then a pause so that the next one arrives as a read of its own
        /// </summary>
        private static void Send(NetworkStream stream, params string[] fields)
        {
            var body = "|" + string.Join("|", fields);
            stream.Write(Encoding.ASCII.GetBytes(body.Length.ToString("D4") + body));
            Thread.Sleep(100);
        }
    }
}
