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
        private string TerminalID { get; }
        private int CurrencyCode { get; }
        private string portName { get; }
        private int ncom { get; }
        private int baudrate { get; }
        private List<string> ConnectionProperrty;
        private int timeout = 30;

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

            ncom = Convert.ToInt32(selectedSettings.PortName.Substring(3, selectedSettings.PortName.Length - 3));
            ncom = 9;
            baudrate = selectedSettings.BaudRateConnection;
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

            InitComConnectionProperty();
        }

        private void InitComConnectionProperty()
        {
            ConnectionProperrty = new List<string>();
            ConnectionProperrty.Add($"<timeout>{timeout}</timeout>");
            ConnectionProperrty.Add($"<ncom>{ncom}</ncom>");
            ConnectionProperrty.Add($"<baudrate>{baudrate}</baudrate>");
        }

        public byte[][] GenericPinPadCommand<Command, Value>(Command command, Value value)
        {
            var inpasCommand = (InpasCommandsEnum)Convert.ChangeType(command, typeof(Command));
            switch (inpasCommand)
            {
                case InpasCommandsEnum.MakePayment:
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
                        results.Add($"<field id=\"{(int)item.Item1}\">{item.Item2}</field>");
                    }

                    results.AddRange(ConnectionProperrty);

                    return new byte[1][] { Encoding.UTF8.GetBytes($"<request>{String.Join("", results.ToArray())}</request>") };
                case InpasCommandsEnum.VoidPayment:
                    break;
                default:
                    break;
            }
            return new byte[][] { };

        }
    }
}
