/*
 * Runs a payment through DualConnector. The generator builds the request from the amount in minor
 * units; the request is written and the XML answer is read back. The answer's fields are copied by
 * id into an InpasSAPName. Any status other than Approved throws PinPadTransactionError. An
 * approval becomes a transaction with the amount converted back and the host time parsed. Of the
 * operations, only MakePayment is overridden here.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.BaseCommandsGenerators;
using PinPadService.Enums;
using PinPadService.Enums.Inpas;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;
using PinPadService.Models.Inpas;

namespace PinPadService.BasePinPadServices
{
    /// <summary>
    /// Inpas DualConnector 2.x: the payment as an XML request of numbered fields, answered by DualConnector with its fields
    /// </summary>
    internal class InpasDualConnectorPinPadService : BasePinPadService
    {
        private const string DateTimeFormat = "yyyyMMddHHmmss";

        public InpasDualConnectorPinPadService(BasePinPadSettings pinPadSettings, ICommunicator pinPadCommunicator, Action<string, string[]> warningVisualizer)
            : base(pinPadSettings, new InpasDualConnectorCommandGenerator(pinPadSettings.selectedSettings), pinPadCommunicator, warningVisualizer)
        {
        }

        public override bool HasPrinter => false;

        /// <summary>
        /// The amount goes to DualConnector in the minor units of the currency
        /// </summary>
        public override IBaseTransaction MakePayment(decimal amount)
        {
            // ToInt64 truncates toward zero: 12.345 becomes 1234.5, then 1234. Only the first
            // command that the generator returns is sent.
            var request = this.commandGenerator.GenericPinPadCommand(InpasCommandsEnum.MakePayment, decimal.ToInt64(amount * 100))[0];
            this.Open();
            this.Write(request);
            var fields = this.ReadFields(this.Read());
            // The states are the status's Description, or its name, followed by the terminal's
            // response text.
            var status = (DualConnectorStatusEnum)fields.Status;
            var states = new[] { EnumExtension.GetEnumDescription(status), fields.TextResponse };

            if (status != DualConnectorStatusEnum.Approved)
            {
                // Denied becomes Declined; every other status that is not Approved becomes Error.
                // Both carry the states.
                throw new PinPadTransactionError(status == DualConnectorStatusEnum.Denied ? CommunicationResult.Declined : CommunicationResult.Error, states);
            }

            // The amount comes back from minor units, so "1250" becomes 12.50. DateTimeHost must
            // match yyyyMMddHHmmss exactly, or ParseExact throws FormatException.
            return new InpasDualConnectroTransactionResponce
            {
                Result = CommunicationResult.Approved,
                Amount = decimal.Parse(fields.Amount, CultureInfo.InvariantCulture) * 0.01m,
                AutorizationCode = fields.AuthorizationCode,
                ReferenceNumber = fields.ReferenceNumber,
                TerminalIdentification = fields.TerminalID,
                TransactionDateTime = DateTime.ParseExact(fields.DateTimeHost, DateTimeFormat, CultureInfo.InvariantCulture),
                States = states
            };
        }

        /// <summary>
        /// The fields of the answer &lt;response&gt;&lt;field id="N"&gt;value&lt;/field&gt;...&lt;/response&gt;, each in the property named as its id
        /// </summary>
        private InpasSAPName ReadFields(byte[] answer)
        {
            var fields = new InpasSAPName();
            // Fields with empty values are skipped, so no property receives an empty string. An
            // answer that is not well-formed XML throws when parsed.
            foreach (var field in XElement.Parse(Encoding.UTF8.GetString(answer)).Elements("field").Where(field => field.Value.Length > 0))
            {
                // The id is read as an int and cast to InpasSAPacketEnum, whose name picks the
                // property. An id without a named member gives a number as the name, so no
                // property matches and the field is ignored.
                var property = typeof(InpasSAPName).GetProperty(((InpasSAPacketEnum)(int)field.Attribute("id")).ToString());
                // Converts the text to the property's type with the invariant culture, so numeric
                // fields land in numeric properties.
                property?.SetValue(fields, Convert.ChangeType(field.Value, property.PropertyType, CultureInfo.InvariantCulture));
            }

            return fields;
        }
    }
}
