// Stand-in for a Kaspi POS terminal: its HTTP interface on 127.0.0.1 (payment request, status polls, cheque).
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;

namespace PinPadDevices.Kaspi
{
    /// <summary>
    /// A Kaspi POS terminal: each payment starts a process; its first status poll is answered without the cheque, the next with it.
    /// Amounts above Limit are answered with an error message.
    /// </summary>
    public sealed class KaspiPOSTerminal : IDisposable
    {
        public const int Limit = 500000;

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, (int Amount, int Polls)> processes = new Dictionary<string, (int, int)>();
        private int transactionId;

        public KaspiPOSTerminal(int port = 8080)
        {
            this.listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            this.listener.Start();
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        public void Dispose() => this.listener.Close();

        private void Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }

                var body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(this.Answer(context.Request.Url)));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private object Answer(Uri url)
        {
            if (url.AbsolutePath == "/payment")
            {
                var asked = url.Query.Replace("?amount=", string.Empty);
                if (!int.TryParse(asked, out var amount) || amount > Limit)
                {
                    return new { message = $"Payment declined: amount {asked} is not accepted (limit {Limit})" };
                }

                var processId = Guid.NewGuid().ToString("N");
                this.processes[processId] = (amount, 0);
                return new { processId, status = "wait" };
            }

            var id = url.AbsolutePath.Replace("/status/", string.Empty);
            if (!this.processes.TryGetValue(id, out var process))
            {
                return new { message = $"Process {id} not found" };
            }

            this.processes[id] = (process.Amount, process.Polls + 1);
            if (process.Polls == 0)
            {
                return new { processId = id, status = "wait" };
            }

            var number = ++this.transactionId;
            return new
            {
                processId = id,
                status = "success",
                transactionld = number.ToString(CultureInfo.InvariantCulture),
                chequeInfo = new
                {
                    amount = $"{process.Amount} ₸",
                    authorizationCode = ((process.Amount * 31 + number) % 1000000).ToString("D6", CultureInfo.InvariantCulture),
                    cardMask = "440043******1234",
                    date = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                    rrn = (400000000000L + number).ToString(CultureInfo.InvariantCulture),
                    status = "Purchase",
                    storeName = "Stand-in store",
                    terminalld = "KASPI001",
                },
            };
        }
    }

    /// <summary>
    /// The command line mode of the Kaspi POS stand-in
    /// </summary>
    public class KaspiStandIn : IStandIn
    {
        public string Mode => "kaspi";

        public string Usage => "[PORT]   (HTTP on 127.0.0.1, port 8080 by default)";

        public void Run(string[] args)
        {
            using var terminal = new KaspiPOSTerminal(args.Length > 0 ? int.Parse(args[0]) : 8080);
            terminal.Start();
            Console.WriteLine($"Kaspi POS stand-in listening; amounts over {KaspiPOSTerminal.Limit} are declined");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
