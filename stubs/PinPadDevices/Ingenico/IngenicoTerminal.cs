// Stand-in for an Ingenico Desk/5000 on the LAN: the state (port 5189), transaction (5188) and settlement (5191) frames of IngenicoPinPadCommandsGenerator.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace PinPadDevices.Ingenico
{
    /// <summary>
    /// A frame is a 4-byte data length, the version 00 02, a 2-byte message type and TLVs (4-byte tag, 4-byte length, value), all little-endian.
    /// An amount with 77 cents is cancelled by the cardholder, one with 10 cents fails to reach the host (status 10);
    /// after an amount with 99 cents the next state asked is busy.
    /// </summary>
    public sealed class IngenicoTerminal : IDisposable
    {
        private const ushort StateRequest = 0x1C00, TransactionRequest = 0x0200, SettlementRequest = 0x0800, PrintLastTxnDataRequest = 0x4200;
        private const uint MessageNumberTag = 0x00020000, AmountTag = 0x00020001, TransactionTypeTag = 0x00020009, TransactionStatusTag = 0x0002000E,
            TotalAmountTag = 0x0002001B, SettlementStatusTag = 0x0002003B, PedStateTag = 0x00080004;

        private readonly List<TcpListener> listeners = new List<TcpListener>();
        private readonly object sync = new object();
        private bool busy;
        private byte[] lastTransaction;

        public void Start()
        {
            foreach (var port in new[] { 5189, 5188, 5191 })
            {
                var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                this.listeners.Add(listener);
                Task.Run(() => this.Accept(listener));
            }
        }

        public void Dispose()
        {
            this.listeners.ForEach(listener => listener.Stop());
        }

        private async Task Accept(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    var client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => this.Serve(client));
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var header = new byte[8];
                while (stream.ReadAtLeast(header, 8, false) == 8)
                {
                    var data = new byte[BitConverter.ToInt32(header, 0)];
                    var type = BitConverter.ToUInt16(header, 6);
                    var body = stream.ReadAtLeast(data, data.Length, false) == data.Length ? this.Answer(type, Parse(data)) : null;
                    if (body == null)
                    {
                        return;
                    }

                    stream.Write(BitConverter.GetBytes(body.Length).Concat(new byte[] { 0x00, 0x02 }).Concat(BitConverter.GetBytes((ushort)(type + 1))).Concat(body).ToArray());
                }
            }
        }

        private byte[] Answer(ushort type, Dictionary<uint, string> request)
        {
            lock (this.sync)
            {
                Console.WriteLine($"Ingenico {type:X4} {string.Join(" ", request.Values)}");
                switch (type)
                {
                    case StateRequest:
                        var state = this.busy ? 2 : 1;
                        this.busy = false;
                        return Tlv(PedStateTag, new[] { (byte)state });
                    case TransactionRequest:
                        var cents = request[AmountTag].Substring(request[AmountTag].Length - 2);
                        this.busy = cents == "99";
                        this.lastTransaction = Tlv(MessageNumberTag, request[MessageNumberTag])
                            .Concat(Tlv(TransactionTypeTag, request[TransactionTypeTag]))
                            .Concat(Tlv(TotalAmountTag, request[AmountTag]))
                            .Concat(Tlv(TransactionStatusTag, cents == "77" ? "7" : cents == "10" ? "10" : "0")).ToArray();
                        return this.lastTransaction;
                    case SettlementRequest:
                        this.lastTransaction = null;
                        return Tlv(MessageNumberTag, request[MessageNumberTag]).Concat(Tlv(SettlementStatusTag, "0")).ToArray();
                    case PrintLastTxnDataRequest:
                        // no data, while there was no transaction since the start or the last settlement
                        return this.lastTransaction ?? new byte[0];
                    default:
                        return null;
                }
            }
        }

        private static Dictionary<uint, string> Parse(byte[] data)
        {
            var tags = new Dictionary<uint, string>();
            for (var index = 0; index + 8 <= data.Length; index += 8 + BitConverter.ToInt32(data, index + 4))
            {
                tags[BitConverter.ToUInt32(data, index)] = Encoding.ASCII.GetString(data, index + 8, BitConverter.ToInt32(data, index + 4));
            }

            return tags;
        }

        private static byte[] Tlv(uint tag, string value)
        {
            return Tlv(tag, Encoding.ASCII.GetBytes(value));
        }

        private static byte[] Tlv(uint tag, byte[] value)
        {
            return BitConverter.GetBytes(tag).Concat(BitConverter.GetBytes(value.Length)).Concat(value).ToArray();
        }
    }

    public sealed class IngenicoStandIn : IStandIn
    {
        public string Mode => "ingenico";

        public string Usage => "(listens on 127.0.0.1, ports 5189 state, 5188 transactions, 5191 settlement)";

        public void Run(string[] args)
        {
            using var terminal = new IngenicoTerminal();
            terminal.Start();
            Console.WriteLine("Ingenico Desk/5000 stand-in on 127.0.0.1:5189/5188/5191");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
