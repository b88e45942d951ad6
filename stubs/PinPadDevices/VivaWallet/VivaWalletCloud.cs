// Stand-in for the Viva Wallet cloud (token and ECR sale/session API) over HTTP on 127.0.0.1.
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace PinPadDevices.VivaWallet
{
    /// <summary>
    /// Gives a token for the Basic credentials it was started with, takes a sale, answers its first poll with
    /// "The session is being processed" and the next with the session result. A sale of an amount ending in .51 fails.
    /// </summary>
    public sealed class VivaWalletCloud : IStandIn, IDisposable
    {
        private const string Sessions = "/api.vivapayments.com/ecr/v1/sessions/";
        private readonly HttpListener listener = new HttpListener();
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly Dictionary<string, JsonObject> sessions = new Dictionary<string, JsonObject>();
        private readonly HashSet<string> processing = new HashSet<string>();
        private string credentials;
        private int port = 5080;
        private int transaction;

        public VivaWalletCloud()
        {
        }

        public VivaWalletCloud(string clientId, string clientSecret, int port = 5080)
        {
            this.credentials = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(clientId + ":" + clientSecret));
            this.port = port;
        }

        public string Mode => "vivawallet-cloud";

        public string Usage => "CLIENT_ID CLIENT_SECRET [PORT=5080]";

        public void Run(string[] args)
        {
            using var cloud = new VivaWalletCloud(args[0], args[1], args.Length > 2 ? int.Parse(args[2]) : this.port);
            cloud.Start();
            Console.WriteLine($"Viva Wallet cloud on http://127.0.0.1:{cloud.port}/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            this.listener.Prefixes.Add($"http://127.0.0.1:{this.port}/");
            this.listener.Start();
            Task.Run(this.Serve);
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }

                var (status, body) = this.Answer(context.Request);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
                context.Response.Close();
            }
        }

        private (int, string) Answer(HttpListenerRequest request)
        {
            var path = request.Url.AbsolutePath;
            var authorization = request.Headers["Authorization"] ?? string.Empty;
            if (path == "/accounts.vivapayments.com/connect/token")
            {
                if (authorization != this.credentials)
                {
                    return (401, "{\"error\":\"invalid_client\"}");
                }

                var token = Guid.NewGuid().ToString("N");
                this.tokens.Add(token);
                return (200, JsonSerializer.Serialize(new { access_token = token, expires_in = 3600, token_type = "Bearer", scope = "urn:viva:payments:ecr:api" }));
            }

            if (!authorization.StartsWith("Bearer ") || !this.tokens.Contains(authorization.Substring(7)))
            {
                return (401, "{\"detail\":\"Unauthorized\"}");
            }

            if (path == "/api.vivapayments.com/ecr/v1/transactions:sale" && request.HttpMethod == "POST")
            {
                var session = JsonNode.Parse(request.InputStream).AsObject();
                this.Complete(session);
                this.sessions[(string)session["sessionId"]] = session;
                this.processing.Add((string)session["sessionId"]);
                return (200, string.Empty);
            }

            var id = path.StartsWith(Sessions) ? path.Substring(Sessions.Length) : string.Empty;
            if (!this.sessions.TryGetValue(id, out var found))
            {
                return (404, "{\"detail\":\"Session not found\"}");
            }

            if (request.HttpMethod == "DELETE")
            {
                this.sessions.Remove(id);
                return (200, string.Empty);
            }

            return this.processing.Remove(id) ? (202, "{\"detail\":\"The session is being processed\"}") : (200, found.ToJsonString());
        }

        /// <summary>
        /// The session result: the sale with the terminal's answer added
        /// </summary>
        private void Complete(JsonObject session)
        {
            var failed = (int)session["amount"] % 100 == 51;
            this.transaction++;
            session["success"] = !failed;
            session["eventId"] = failed ? 10051 : 0;
            session["message"] = failed ? "Transaction declined (amount ending in .51)" : "Transaction approved";
            session["transactionId"] = Guid.NewGuid().ToString();
            session["authorizationId"] = failed ? null : (this.transaction * 7919 % 1000000).ToString("D6");
            session["retrievalReferenceNumber"] = this.transaction.ToString("D12");
            session["referenceNumber"] = this.transaction;
            session["orderCode"] = (9000 + this.transaction).ToString();
            session["tid"] = (string)session["terminalId"];
            session["applicationLabel"] = "VISA";
            session["primaryAccountNumberMasked"] = "411111******1111";
            session["transactionDateTime"] = DateTime.Now.ToString("s");
        }
    }
}
