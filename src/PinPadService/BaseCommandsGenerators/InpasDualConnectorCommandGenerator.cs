/*
 * Builds an XML payment request for an Inpas dual connector, encoded as UTF-8. The constructor
 * copies the terminal ID and currency code into the MakePayment field list, parses the COM port
 * number and fixes the connection elements. GenericPinPadCommand then refreshes the amount,
 * date-time and transaction ID fields and joins every field and connection element into one
 * request document. The field list is instance state rewritten on each call, so values from one
 * request stay until the next call overwrites them. Only MakePayment produces bytes; other
 * commands give an empty result, and the remaining interface members throw NotSupportedException.
 */
using PinPadService.Enums;
using PinPadService.Enums.Inpas;
using PinPadService.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PinPadService.BaseCommandsGenerators
{
    internal class InpasDualConnectorCommandGenerator : IPinPadCommandsGenerator
    {
        /// <summary>
        /// Written into the TerminalID field of MakePayment once, in the constructor.
        /// </summary>
        private string TerminalID { get; }
        private int CurrencyCode { get; }
        private string portName { get; }
        /// <summary>
        /// COM port number parsed from the port name and sent in the ncom element.
        /// </summary>
        private int ncom { get; }
        private int baudrate { get; }
        /// <summary>
        /// XML elements describing the serial link. They are built once in the constructor and
        /// appended after the fields of every request.
        /// </summary>
        private List<string> ConnectionProperrty;
        /// <summary>
        /// Written unchanged into the timeout element.
        /// </summary>
        private int timeout = 30;

        /// <summary>
        /// Fields of each request type, in the order they are written. The literal values stay
        /// fixed for every request, and the empty ones are filled by the constructor or by
        /// GenericPinPadCommand. Tuples cannot be changed, so each update replaces the whole list.
        /// The TerminalTrxID set here is the construction time, which each request replaces.
        /// </summary>
        private Dictionary<InpasCommandsEnum, List<Tuple<InpasSAPacketEnum, string>>> XmlRequestProp = new Dictionary<InpasCommandsEnum, List<Tuple<InpasSAPacketEnum, string>>>()
        {
            {InpasCommandsEnum.MakePayment,new List<Tuple<InpasSAPacketEnum, string>>
                    {
                        Tuple.Create(InpasSAPacketEnum.Amount,""),
                        Tuple.Create(InpasSAPacketEnum.CurrencyCode,""),
                        Tuple.Create(InpasSAPacketEnum.CardEntryMode,"3"),
                        Tuple.Create(InpasSAPacketEnum.TerminalDateTime,""),
                        Tuple.Create(InpasSAPacketEnum.OperationCode,"1"),
                        Tuple.Create(InpasSAPacketEnum.TerminalID,""),
                        Tuple.Create(InpasSAPacketEnum.TerminalTrxID,DateTime.Now.ToString("HHmmss"))
                    }
            }
        };

        public InpasDualConnectorCommandGenerator(ISelectedSettingsPinPad selectedSettings)
        {
            CurrencyCode = selectedSettings.CurrenciCode;
            TerminalID = selectedSettings.TerminalID;

            // Drops the first three characters of the port name and parses the rest, so "COM3"
            // gives 3 and "COM12" gives 12. A name of three characters or fewer, or one whose
            // remainder is not a number, throws.
            ncom = Convert.ToInt32(selectedSettings.PortName.Substring(3, selectedSettings.PortName.Length - 3));
            baudrate = selectedSettings.BaudRateConnection;
            // Fills TerminalID and CurrencyCode by rebuilding the list here, because field
            // initializers run before this body and cannot read instance members.
            XmlRequestProp[InpasCommandsEnum.MakePayment] = XmlRequestProp[InpasCommandsEnum.MakePayment]
                                                                .Select(tuple =>
            {

                if (tuple.Item1 == InpasSAPacketEnum.TerminalID)
                    return Tuple.Create(InpasSAPacketEnum.TerminalID, TerminalID);
                else
                if (tuple.Item1 == InpasSAPacketEnum.CurrencyCode)
                    return Tuple.Create(InpasSAPacketEnum.CurrencyCode, CurrencyCode.ToString());

                return tuple;
            }
                                                                    )
                                                                .ToList()
                                       ;

            // Must run after ncom and baudrate are set, because their values are copied into the
            // element strings.
            InitComConnectionProperty();
        }

        private void InitComConnectionProperty()
        {
            ConnectionProperrty = new List<string>();
            ConnectionProperrty.Add($"<timeout>{timeout}</timeout>");
            ConnectionProperrty.Add($"<ncom>{ncom}</ncom>");
            ConnectionProperrty.Add($"<baudrate>{baudrate}</baudrate>");
        }

        /// <summary>
        /// The cast requires command to unbox to InpasCommandsEnum; otherwise it throws
        /// InvalidCastException. For MakePayment, value becomes the amount text.
        /// </summary>
        public byte[][] GenericPinPadCommand<Command, Value>(Command command, Value value)
        {
            var inpasCommand = (InpasCommandsEnum)Convert.ChangeType(command, typeof(Command));
            switch (inpasCommand)
            {
                case InpasCommandsEnum.MakePayment:
                    // Stamps the amount and, from the local clock, TerminalDateTime as
                    // yyyyMMddHHmmss and TerminalTrxID as HHmmss. value.ToString() follows the
                    // current culture, so the separator in a decimal amount depends on it.
                    XmlRequestProp[InpasCommandsEnum.MakePayment] = XmlRequestProp[InpasCommandsEnum.MakePayment]
                                                                    .Select(tuple =>
                                                                    {

                                                                        if (tuple.Item1 == InpasSAPacketEnum.Amount)
                                                                            return Tuple.Create(InpasSAPacketEnum.Amount, value.ToString());
                                                                        else
                                                                        if (tuple.Item1 == InpasSAPacketEnum.TerminalDateTime)
                                                                            return Tuple.Create(InpasSAPacketEnum.TerminalDateTime, DateTime.Now.ToString("yyyyMMddHHmmss"));
                                                                        else
                                                                        if (tuple.Item1 == InpasSAPacketEnum.TerminalTrxID)
                                                                            return Tuple.Create(InpasSAPacketEnum.TerminalTrxID, DateTime.Now.ToString("HHmmss"));
                                                                        return tuple;
                                                                    }
                                                                    )
                                                                    .ToList()
                                                   ;
                    var results = new List<string>();

                    foreach (var item in XmlRequestProp[InpasCommandsEnum.MakePayment])
                    {
                        // Each field becomes a field element whose id attribute is the numeric
                        // value of its enum member, with the value inserted as it stands.
                        results.Add($"<field id=\"{(int)item.Item1}\">{item.Item2}</field>");
                    }

                    results.AddRange(ConnectionProperrty);

                    // Fields come first, then timeout, ncom and baudrate, all inside one request
                    // element. The output looks like <request><field
                    // id="N">...</field>...<timeout>30</timeout><ncom>3</ncom><baudrate>...</baudrate></request>.
                    return new byte[1][] { Encoding.UTF8.GetBytes($"<request>{String.Join("", results.ToArray())}</request>") };
                case InpasCommandsEnum.VoidPayment:
                    break;
                default:
                    break;
            }
            // VoidPayment and any other command reach here and yield an empty array of frames.
            return new byte[][] { };

        }

        #region UnsupportedCommands

        /// <summary>
        /// From here to the end of the class, every interface operation throws
        /// NotSupportedException, and requests go through GenericPinPadCommand instead.
        /// </summary>
        public byte[][] Authorization(decimal amount)
        {
            throw new NotSupportedException();
        }

        public byte[][] CloseConfirm(bool confirm = true)
        {
            throw new NotSupportedException();
        }

        public byte[][] DoTransaction(decimal amount, string sessionId = "")
        {
            throw new NotSupportedException();
        }

        public byte[][] EndDay()
        {
            throw new NotSupportedException();
        }

        public byte[][] EndTransaction()
        {
            throw new NotSupportedException();
        }

        public byte[][] GetStatus()
        {
            throw new NotSupportedException();
        }

        public byte[][] OpenConfirm(bool confirm = true)
        {
            throw new NotSupportedException();
        }

        public byte[][] PinPadInfo()
        {
            throw new NotSupportedException();
        }

        public byte[][] Ping()
        {
            throw new NotSupportedException();
        }

        public byte[][] Purchase(decimal amount)
        {
            throw new NotSupportedException();
        }

        public byte[][] Purchase(decimal amount, decimal tip)
        {
            throw new NotSupportedException();
        }

        public byte[][] PurchaseCode(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack)
        {
            throw new NotSupportedException();
        }

        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip)
        {
            throw new NotSupportedException();
        }

        public byte[][] ReceiveData(byte[] data)
        {
            throw new NotSupportedException();
        }

        public byte[][] Refound(decimal amount)
        {
            throw new NotSupportedException();
        }

        public byte[][] SendConfirm(bool confirm = true)
        {
            throw new NotSupportedException();
        }

        public byte[][] TestBankConnection()
        {
            throw new NotSupportedException();
        }

        public byte[][] Transaction(TransactionRecordEnum type)
        {
            throw new NotSupportedException();
        }

        public byte[][] TransactionCount()
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidAuthorization(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidPurchase(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidPurchase(decimal amount, decimal tip, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
