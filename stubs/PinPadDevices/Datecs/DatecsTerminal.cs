// Stand-in for a Datecs BluePad / BlueCash terminal: answers the cash register's frames on a serial line and reaches its bank host through the cash register's socket.
using System.Text;

namespace PinPadDevices.Datecs
{
    /// <summary>
    /// A Datecs terminal with a journal of the day's approved transactions
    /// </summary>
    public sealed class DatecsTerminal : IDisposable
    {
        private const byte Preamble = 0x3E, Command = 0x3D, Response = 0x00, TransactionEvent = 0x0E, InternetEvent = 0x0F;
        private const byte NoError = 0x00, GeneralError = 0x01, InvalidCommand = 0x02, NoData = 0x08, LimitError = 0x1D, NoConnected = 0x32;
        private const byte Ping = 0x00, TransactionStart = 0x01, End = 0x03, Record = 0x04, Count = 0x05, Status = 0x09;
        private const byte ReceiveData = 0x01, Confirm = 0x02, Open = 0x01, Close = 0x02, Send = 0x03, EndDay = 0x0A, Hung = 0x43;
        private const int Amount = 0x81, Date = 0x9A, CashBack = 0x9F04, TerminalId = 0x9F1C, Time = 0x9F21, Number = 0x9F41;
        private const int GivenReference = 0xDF01, GivenCode = 0xDF02, Result = 0xDF05, Error = 0xDF06, Reference = 0xDF07, Code = 0xDF08, Type = 0xDF10, Tip = 0xDF63;

        /// <summary>
        /// A transaction of this amount is answered with a broken checksum
        /// </summary>
        public const long LineFault = 99999;

        private readonly SerialLink line;
        private readonly int hostPort;
        private readonly List<Dictionary<int, byte[]>> journal = new List<Dictionary<int, byte[]>>();
        private Dictionary<int, byte[]> hung;
        private int reference, counter, cursor;

        public DatecsTerminal(string devicePortName, int hostPort)
        {
            this.line = new SerialLink(devicePortName);
            this.hostPort = hostPort;
        }

        public void Start() => new Thread(this.Serve) { IsBackground = true }.Start();

        public void Dispose() => this.line.Dispose();

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var frame = this.ReadFrame();
                    if (frame[1] == Command)
                    {
                        this.Answer(frame[5], frame[6..^1]);
                    }
                }
            }
            catch (Exception exception) when (exception is IOException || exception is InvalidOperationException || exception is OperationCanceledException)
            {
                // the line is closed
            }
        }

        private void Answer(byte command, byte[] data)
        {
            switch (command)
            {
                case Ping:
                    this.Write(Response, NoError);
                    break;
                case Status:
                    this.Write(Response, NoError, this.hung == null ? (byte)0 : Hung, 0);
                    break;
                case Count:
                    this.Write(Response, NoError, (byte)(this.counter >> 8), (byte)this.counter);
                    break;
                case Record:
                    this.cursor = data[1] switch { 1 => 0, 2 => this.cursor + 1, 3 => this.journal.Count - 1, _ => this.cursor - 1 };
                    var tags = Tlv.Tags(data[2..]);
                    if (this.cursor < 0 || this.cursor >= this.journal.Count)
                    {
                        this.Write(Response, NoData);
                    }
                    else
                    {
                        this.Write(Response, NoError, Tlv.Join(this.journal[this.cursor].Where(field => tags.Contains(field.Key))));
                    }

                    break;
                case End:
                    this.Write(Response, NoError);
                    if (this.hung != null)
                    {
                        this.hung.Remove(Error);
                        this.Write(TransactionEvent, NoError, Tlv.Join(this.hung));
                        this.hung = null;
                    }

                    break;
                case TransactionStart:
                    this.Transaction(data[0], Tlv.Split(data[1..]));
                    break;
                default:
                    this.Write(Response, InvalidCommand);
                    break;
            }
        }

        private void Transaction(byte type, Dictionary<int, byte[]> request)
        {
            var amount = request.TryGetValue(Amount, out var value) ? Tlv.Number(value) : 0;
            if (amount == LineFault)
            {
                var frame = Frame(Response, NoError);
                frame[^1] ^= 0xFF;
                this.line.Write(frame);
                return;
            }

            this.Write(Response, NoError);
            this.counter++;
            var record = request.Where(field => field.Key == Amount || field.Key == CashBack || field.Key == Tip || field.Key == Date)
                .ToDictionary(field => field.Key, field => field.Value);
            var now = DateTime.Now;
            record[Time] = new[] { now.Hour, now.Minute, now.Second }.Select(part => (byte)(part / 10 << 4 | part % 10)).ToArray();
            record[Type] = new[] { type };
            record[Number] = new[] { (byte)(this.counter >> 8), (byte)this.counter };
            record[TerminalId] = Encoding.ASCII.GetBytes("DT000001");
            record[Reference] = request.TryGetValue(GivenReference, out value) ? value : Encoding.ASCII.GetBytes((++this.reference).ToString("D12"));
            var code = request.TryGetValue(GivenCode, out value) ? Encoding.ASCII.GetString(value) : string.Empty;

            var answer = this.AskHost($"{type:X2};{amount};{Encoding.ASCII.GetString(record[Reference])};{code}");
            var approved = answer.StartsWith("APPROVED ");
            record[Result] = new[] { approved ? (byte)0 : answer.Length == 0 ? (byte)2 : (byte)1 };
            if (approved)
            {
                record[Code] = Encoding.ASCII.GetBytes(answer.Substring(9));
            }
            else
            {
                record[Error] = new[] { answer.Length == 0 ? NoConnected : LimitError };
            }

            this.Write(TransactionEvent, NoError, Tlv.Join(record));
            if (!approved)
            {
                this.hung = record;
            }
            else if (type == EndDay)
            {
                this.journal.Clear();
                this.counter = 0;
            }
            else
            {
                this.journal.Add(record);
            }
        }

        /// <summary>
        /// The "external internet" exchange: the cash register opens a socket to the bank host, sends the message and hands back the answer
        /// </summary>
        private string AskHost(string message)
        {
            this.Write(InternetEvent, NoError, Open, 1, 1, 127, 0, 0, 1, (byte)(this.hostPort >> 8), (byte)this.hostPort, 0, 30);
            if (this.Await(Confirm, Open)[1] == 0)
            {
                return string.Empty;
            }

            this.Write(InternetEvent, NoError, new byte[] { Send, 1 }.Concat(Encoding.ASCII.GetBytes(message + "\n")).ToArray());
            var answer = string.Empty;
            while (!answer.EndsWith("\n"))
            {
                answer += Encoding.ASCII.GetString(this.Await(ReceiveData, null));
            }

            this.Write(InternetEvent, NoError, Close, 1);
            this.Await(Confirm, Close);
            return answer.TrimEnd('\n');
        }

        /// <summary>
        /// The data of the next "external internet" frame with this command (and subevent), passing over the others
        /// </summary>
        private byte[] Await(byte command, byte? subevent)
        {
            while (true)
            {
                var frame = this.ReadFrame();
                if (frame[1] != Command && frame[5] == command && (subevent == null || frame[6] == subevent))
                {
                    return frame[6..^1];
                }
            }
        }

        private byte[] ReadFrame()
        {
            while (this.line.ReadByte() != Preamble)
            {
            }

            var head = new[] { Preamble }.Concat(this.line.ReadBytes(4)).ToArray();
            var frame = head.Concat(this.line.ReadBytes((head[3] << 8 | head[4]) + 1)).ToArray();
            if (frame[..^1].Aggregate((byte)0, (sum, b) => (byte)(sum ^ b)) != frame[^1])
            {
                this.Write(Response, GeneralError);
                return this.ReadFrame();
            }

            return frame;
        }

        private void Write(byte kind, byte status, params byte[] data) => this.line.Write(Frame(kind, status, data));

        private static byte[] Frame(byte kind, byte status, params byte[] data)
        {
            var frame = new byte[] { Preamble, kind, status, (byte)(data.Length >> 8), (byte)data.Length }.Concat(data).ToList();
            frame.Add(frame.Aggregate((byte)0, (sum, b) => (byte)(sum ^ b)));
            return frame.ToArray();
        }
    }

    /// <summary>
    /// BER-TLV fields: a tag of one byte, or of more when the first has its low five bits set; a length of one byte, or 0x81/0x82 and one or two
    /// </summary>
    internal static class Tlv
    {
        public static List<int> Tags(byte[] data)
        {
            var tags = new List<int>();
            for (var index = 0; index < data.Length;)
            {
                tags.Add(ReadTag(data, ref index));
            }

            return tags;
        }

        public static Dictionary<int, byte[]> Split(byte[] data)
        {
            var fields = new Dictionary<int, byte[]>();
            for (var index = 0; index < data.Length;)
            {
                var tag = ReadTag(data, ref index);
                var length = (int)data[index++];
                if (length > 0x80)
                {
                    var count = length & 0x7F;
                    length = (int)Number(data[index..(index + count)]);
                    index += count;
                }

                fields[tag] = data[index..(index + length)];
                index += length;
            }

            return fields;
        }

        public static byte[] Join(IEnumerable<KeyValuePair<int, byte[]>> fields)
        {
            var data = new List<byte>();
            foreach (var (tag, value) in fields)
            {
                data.AddRange(tag > 0xFF ? new[] { (byte)(tag >> 8), (byte)tag } : new[] { (byte)tag });
                data.AddRange(value.Length < 0x80 ? new[] { (byte)value.Length } : new byte[] { 0x82, (byte)(value.Length >> 8), (byte)value.Length });
                data.AddRange(value);
            }

            return data.ToArray();
        }

        public static long Number(byte[] value) => value.Aggregate(0L, (number, b) => number << 8 | b);

        private static int ReadTag(byte[] data, ref int index)
        {
            int tag = data[index++];
            if ((tag & 0x1F) == 0x1F)
            {
                do
                {
                    tag = tag << 8 | data[index];
                }
                while ((data[index++] & 0x80) != 0);
            }

            return tag;
        }
    }
}
