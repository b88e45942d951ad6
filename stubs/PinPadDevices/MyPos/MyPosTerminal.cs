// Stand-in for a myPOS K300 terminal on a serial line: answers the length-prefixed KEY=VALUE requests of the library.
using System.Text;

namespace PinPadDevices.MyPos
{
    /// <summary>
    /// A myPOS terminal: every answer is one or more messages of a 2-byte length and KEY=VALUE lines, the last of STAGE=5.
    /// A purchase of an amount ending in .20 is answered with status 20 (NOT COMPLETED LAST TX); a completion whose
    /// SID_ORIGINAL is not the last purchase's SID with status 17 (TRANSACTION NOT FOUND).
    /// </summary>
    public class MyPosTerminal : IDisposable
    {
        private readonly SerialLink link;

        private string lastPurchase = string.Empty;

        private string lastSid = string.Empty;

        private int reference;

        private bool disposed;

        public MyPosTerminal(string devicePortName)
        {
            this.link = new SerialLink(devicePortName);
        }

        /// <summary>
        /// Writes every answer in two parts, as a slow line delivers it
        /// </summary>
        public bool SplitReplies { get; set; }

        public void Start()
        {
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            this.disposed = true;
            this.link.Dispose();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    this.Answer(this.Request());
                }
            }
            catch (Exception) when (this.disposed)
            {
                // the line is closed
            }
        }

        private Dictionary<string, string> Request()
        {
            var header = this.link.ReadBytes(2);
            var text = Encoding.ASCII.GetString(this.link.ReadBytes(header[0] * 256 + header[1] - 2));
            return text.Split("\r\n").Where(line => line.Contains('='))
                .ToDictionary(line => line.Substring(0, line.IndexOf('=')), line => line.Substring(line.IndexOf('=') + 1));
        }

        private void Answer(Dictionary<string, string> request)
        {
            var method = request["METHOD"];
            var sid = request["SID"];
            Console.WriteLine($"{method} {request.GetValueOrDefault("AMOUNT")}");
            var reply = method switch
            {
                "GET_STATUS" => this.lastPurchase + Message(method, sid, 0, "SID_ORIGINAL=" + this.lastSid),
                "PURCHASE" when request["AMOUNT"].EndsWith(".20") => Message(method, sid, 20),
                "PURCHASE" => this.Purchase(sid, request["AMOUNT"], request["CURRENCY"]),
                "COMPLETE_TX" when request.GetValueOrDefault("SID_ORIGINAL") != this.lastSid => Message(method, sid, 17),
                _ => Message(method, sid, 0, "SID_ORIGINAL=" + request.GetValueOrDefault("SID_ORIGINAL")),
            };
            var bytes = Encoding.Latin1.GetBytes(reply);
            var part = this.SplitReplies ? 10 : bytes.Length;
            this.link.Write(bytes[..part]);
            Thread.Sleep(this.SplitReplies ? 100 : 0);
            this.link.Write(bytes[part..]);
        }

        private string Purchase(string sid, string amount, string currency)
        {
            this.reference++;
            var now = DateTime.Now;
            this.lastSid = sid;
            this.lastPurchase = Message("PURCHASE", sid, 0,
                "AMOUNT=" + amount,
                "CURRENCY=" + currency,
                "RRN=" + this.reference.ToString("D12"),
                "AUTH_CODE=" + sid.Substring(0, 6).ToUpperInvariant(),
                "TX_DATE_LOCAL=" + now.ToString("yyyy-MM-dd"),
                "TX_TIME_LOCAL=" + now.ToString("HH:mm:ss"),
                "TERMINAL_ID=90000300",
                "MERCHANT_ID=000000000300",
                "MERCHANT_NAME=STAND-IN SHOP",
                "MERCHANT_AL1=1 MAIN STREET",
                "MERCHANT_AL2=SOFIA",
                "CONFIG_LOGO=0",
                "PAN_MASKED=************" + (1000 + this.reference % 9000),
                "AID_NAME=MASTERCARD");
            return this.lastPurchase;
        }

        /// <summary>
        /// One message: its length (with these 2 bytes) and its KEY=VALUE lines
        /// </summary>
        private static string Message(string method, string sid, int status, params string[] fields)
        {
            var text = string.Concat(new[] { "METHOD=" + method, "SID=" + sid, "STATUS=" + status, "STAGE=5", "TIMEOUT=0" }
                .Concat(fields).Select(field => field + "\r\n"));
            return (char)((text.Length + 2) / 256) + ((char)((text.Length + 2) % 256)).ToString() + text;
        }
    }

    public class MyPosStandIn : IStandIn
    {
        public string Mode => "mypos";

        public string Usage => "DEVICE_PORT";

        public void Run(string[] args)
        {
            using var terminal = new MyPosTerminal(args[0]);
            terminal.Start();
            Console.WriteLine($"myPOS K300 stand-in on {args[0]}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
