// Stand-in for a Borica terminal (Verifone Vx510/520/810, Ingenico) on a serial line: STX/ETX/checksum frames with ACK and NAK.
using System.Text;

namespace PinPadDevices.Borica
{
    /// <summary>
    /// Accepts the request-approval frame and answers payment, payment with cash back and end of day
    /// from the amounts asked for. Amounts above <see cref="Limit"/> are refused by Borica.
    /// </summary>
    public sealed class BoricaTerminal : IDisposable
    {
        public const decimal Limit = 1000m;
        private const byte STX = 0x02, ETX = 0x03, ACK = 0x06, NAK = 0x15;
        private const string RejectBorica = "08", ProtocolError = "80";
        private const string TerminalId = "BG520001", Holder = "4111********1111";

        private readonly SerialLink link;
        private long reference = 100000;
        private int period = 1, count;
        private long total;

        public BoricaTerminal(string devicePortName)
        {
            this.link = new SerialLink(devicePortName);
        }

        /// <summary>
        /// How many of the next frames to answer with NAK, as if they had arrived garbled
        /// </summary>
        public int Garbled { get; set; }

        /// <summary>
        /// How many of the next answers stop after their first bytes, as when the terminal is unplugged
        /// </summary>
        public int Cut { get; set; }

        public int Frames { get; private set; }

        public void Start() => new Thread(this.Serve) { IsBackground = true }.Start();

        public void Dispose() => this.link.Dispose();

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var body = this.ReadFrame();
                    this.Frames++;
                    if (this.Garbled > 0)
                    {
                        this.Garbled--;
                        body = null;
                    }

                    if (body == null)
                    {
                        this.link.Write(NAK);
                        continue;
                    }

                    this.link.Write(ACK);
                    var answer = Encoding.ASCII.GetBytes(this.Answer(Encoding.ASCII.GetString(body)));
                    var frame = new[] { STX }.Concat(answer).Append(ETX).Append(Checksum(answer.Append(ETX))).ToArray();
                    if (this.Cut > 0)
                    {
                        this.Cut--;
                        frame = frame[..3];
                    }

                    this.link.Write(frame);
                }
            }
            catch (Exception)
            {
                // the line was closed
            }
        }

        /// <summary>
        /// The bytes between STX and ETX, or null when the checksum is wrong
        /// </summary>
        private byte[] ReadFrame()
        {
            while (this.link.ReadByte() != STX)
            {
                // the ACKs of the cash register
            }

            var body = new List<byte>();
            for (byte b; (b = (byte)this.link.ReadByte()) != ETX;)
            {
                body.Add(b);
            }

            return Checksum(body.Append(ETX)) == this.link.ReadByte() ? body.ToArray() : null;
        }

        private string Answer(string request)
        {
            var ecr = request.Substring(1, 2);
            switch (request[0])
            {
                case '1':
                    return "3" + ecr;
                case '4':
                    return this.Payment("5" + ecr + request[3], request.Substring(4, 12), string.Empty);
                case '6':
                    return this.Payment("7" + ecr + "3", request.Substring(3, 12), request.Substring(15, 12));
                case 'I':
                    var endDay = "J" + ecr + request[3] + this.Approval() + $"{this.count:D4}{this.total:D12}";
                    (this.count, this.total) = (0, 0);
                    this.period++;
                    return endDay;
                default:
                    return "2" + ecr + ProtocolError;
            }
        }

        private string Payment(string head, string amount, string cashBack)
        {
            if (long.Parse(amount) > Limit * 100)
            {
                return "2" + head.Substring(1, 2) + RejectBorica;
            }

            this.count++;
            this.total += long.Parse(amount) + (cashBack.Length > 0 ? long.Parse(cashBack) : 0);
            return head + this.Approval() + amount + cashBack + Holder;
        }

        /// <summary>
        /// Terminal id, operation period, authorisation code and the next reference number
        /// </summary>
        private string Approval()
        {
            this.reference++;
            return TerminalId + $"{this.period:D6}" + $"{this.reference * 7919 % 1000000:D6}" + $"{this.reference:D15}";
        }

        private static byte Checksum(IEnumerable<byte> bytes) => bytes.Aggregate((byte)0, (crc, b) => (byte)(crc ^ b));
    }

    public sealed class BoricaStandIn : IStandIn
    {
        public string Mode => "borica";

        public string Usage => "DEVICE_PORT   (the stand-in's end of a socat pty pair)";

        public void Run(string[] args)
        {
            using var terminal = new BoricaTerminal(args[0]);
            terminal.Start();
            Console.WriteLine($"Borica terminal on {args[0]}; amounts above {BoricaTerminal.Limit:0.00} are refused");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
