// Stand-in for the Verifone Vx520 terminals of DSK Bank and Raiffeisen Bank: the framing both speak (STX, ETX, LRC, ACK/NAK, handshake, Hold).
using System.Text;

namespace PinPadDevices.DskRaiffeisen
{
    /// <summary>
    /// A Verifone Vx520 on a serial line: answers the handshake, sends a Hold, then the answer computed from the request.
    /// Amounts above 1000.00 are declined (003); to an amount with 99 cents it answers the customer's time-out (006) with the header alone.
    /// </summary>
    public abstract class VerifoneTerminal : IStandIn, IDisposable
    {
        private const byte STX = 0x02;
        private const byte ETX = 0x03;
        private const byte ACK = 0x06;
        private const byte NAK = 0x15;
        private const char FS = '\x1C';

        private SerialLink link;
        private int count;

        public abstract string Mode { get; }

        public string Usage => "DEVICEPORT   (the stand-in's end of the socat pair, e.g. /tmp/pinpad-device)";

        /// <summary>
        /// How many of the next acknowledged answers go out with a wrong LRC
        /// </summary>
        public int WrongLrcFrames { get; set; }

        /// <summary>
        /// How many of the next answers stop halfway, as when the terminal is unplugged
        /// </summary>
        public int CutFrames { get; set; }

        /// <summary>
        /// How many answers the cash register refused with NAK
        /// </summary>
        public int Naks { get; private set; }

        protected abstract string TerminalId { get; }

        public void Start(string portName)
        {
            this.link = new SerialLink(portName);
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        public void Run(string[] args)
        {
            this.link = new SerialLink(args[0]);
            Console.WriteLine($"{this.Mode} terminal on {args[0]}");
            this.Serve();
        }

        public void Dispose() => this.link?.Dispose();

        /// <summary>
        /// The fields of an approved answer: amount, cash back, authorisation code, terminal id, PAN prefix
        /// </summary>
        protected virtual IEnumerable<string> Fields(IDictionary<char, string> request, int number)
        {
            yield return "B" + request['B'];
            if (request.TryGetValue('C', out var cashBack))
            {
                yield return "C" + cashBack;
            }

            yield return "F" + number.ToString("000000");
            yield return "Q" + this.TerminalId;
            yield return "q" + (IsVisa(number) ? "411111" : "545454");
        }

        protected static bool IsVisa(int number) => number % 2 == 1;

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var request = this.ReadFrame();
                    this.link.Write(request == null ? NAK : ACK);
                    if (request != null)
                    {
                        this.Answer(request);
                    }
                }
            }
            catch (Exception)
            {
                // the line was closed
            }
        }

        private void Answer(string request)
        {
            // header: version, 0 (request) or 1 (answer), code, error, sequence number; the request puts FS before each field,
            // the answer puts FS after each (the parsers keep only the parts that an FS closes)
            string Header(string kind, string code, string error) => request.Substring(0, 3) + kind + code + error + request.Substring(9, 3);
            var code = request.Substring(4, 2);
            if (code == "00")
            {
                this.Send(Header("1", code, "000"), true);
                return;
            }

            this.Send(Header("0", "01", "000"), true); // Hold: waiting for the card
            Thread.Sleep(50);
            var fields = request.Split(FS).Skip(1).ToDictionary(field => field[0], field => field.Substring(1));
            var cents = long.Parse(fields['B']);
            var declined = cents > 100000;
            if (cents % 100 == 99)
            {
                this.Send(Header("1", code, "006"), false);
                return;
            }

            var answer = declined ? new[] { "B" + fields['B'], "Q" + this.TerminalId } : this.Fields(fields, ++this.count);
            this.Send(Header("1", code, declined ? "003" : "000") + FS + string.Join(FS, answer) + FS, false);
        }

        private void Send(string text, bool acknowledged)
        {
            var body = Encoding.ASCII.GetBytes(text);
            for (var attempt = 0; attempt < 3; attempt++)
            {
                var lrc = Lrc(body);
                if (acknowledged && this.WrongLrcFrames > 0)
                {
                    this.WrongLrcFrames--;
                    lrc ^= 0xFF;
                }

                var frame = new[] { STX }.Concat(body).Append(ETX).Append(lrc).ToArray();
                if (this.CutFrames > 0)
                {
                    this.CutFrames--;
                    frame = frame[..(frame.Length / 2)];
                }

                this.link.Write(frame);
                if (!acknowledged || this.Next() == ACK)
                {
                    return;
                }

                this.Naks++;
            }
        }

        private string ReadFrame()
        {
            while (this.Next() != STX)
            {
            }

            var body = new List<byte>();
            for (var next = this.Next(); next != ETX; next = this.Next())
            {
                body.Add((byte)next);
            }

            return this.Next() == Lrc(body) ? Encoding.ASCII.GetString(body.ToArray()) : null;
        }

        private int Next()
        {
            var next = this.link.ReadByte();
            return next < 0 ? throw new IOException("end of the line") : next;
        }

        // XOR of all after STX up to and with ETX
        private static byte Lrc(IEnumerable<byte> body) => body.Aggregate(ETX, (lrc, next) => (byte)(lrc ^ next));
    }
}
