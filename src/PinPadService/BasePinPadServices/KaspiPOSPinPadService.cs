/*
 * Pays on a Kaspi POS terminal over HTTP. The purchase request returns a process id, and the
 * service then asks for that process's status every 500 ms until the status carries cheque info,
 * which becomes the transaction. Each request is a GET whose path the generator builds. If a
 * process id is missing, it throws PinPadTransactionError with the error read from the last
 * answer; after 120 polls, it throws a Timeout CommunicationException.
 */
using System;
using System.Text;
using System.Threading;
using Common.Enums;
using Common.Exceptions;
using Common.Interfaces;
using PinPadService.BaseCommandsGenerators;
using PinPadService.Enums;
using PinPadService.Enums.KaspiPOS;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;
using PinPadService.Models.KaspiPOS;

namespace PinPadService.BasePinPadServices
{
    /// <summary>
    /// Kaspi POS terminal, reached over HTTP: the payment starts a process on the terminal, whose status is asked until it carries the cheque
    /// </summary>
    internal class KaspiPOSPinPadService : BasePinPadService
    {
        /// <summary>
        /// 120 polls at 500 ms each is a wait of about a minute, plus the time of the requests.
        /// </summary>
        private const int StatusPolls = 120;

        private const int StatusPollInterval = 500;

        public KaspiPOSPinPadService(BasePinPadSettings pinPadSettings, ICommunicator pinPadCommunicator, Action<string, string[]> warningVisualizer)
            : base(pinPadSettings, new KaspiPOSCommandsGenerator(), pinPadCommunicator, warningVisualizer)
        {
        }

        public override bool HasPrinter => true;

        public override IBaseTransaction MakePayment(decimal amount)
        {
            var answer = this.Query(this.commandGenerator.Purchase(amount));
            var processId = QueryJSONKaspiPOSResult.DeserializePayment(answer)?.processId;
            // The loop runs only while a process id is known. A purchase answer without one skips
            // the loop and goes straight to the error.
            for (var poll = 0; processId != null; poll++)
            {
                // The count is checked before sleeping, so the 121st pass throws without asking
                // again.
                if (poll == StatusPolls)
                {
                    throw new CommunicationException(CommunicationStatusEnum.Timeout);
                }

                Thread.Sleep(StatusPollInterval);
                answer = this.Query(this.commandGenerator.GenericPinPadCommand(KaspiPOSCommandsEnum.Status, processId));
                var status = QueryJSONKaspiPOSResult.DeserializeStatus(answer);
                if (status?.chequeInfo != null)
                {
                    return KaspiPOSResponce.CreateInstance<KaspiPOSTransactionResponce>(status);
                }

                // The status's own process id drives the next poll; when it is missing, the loop
                // ends in an error.
                processId = status?.processId;
            }

            throw new PinPadTransactionError(CommunicationResult.Error, new[] { QueryJSONKaspiPOSResult.DeserializeError(answer) });
        }

        /// <summary>
        /// The answer of the terminal to a request whose path and query the generator made
        /// </summary>
        private byte[] Query(byte[][] request)
        {
            // Null headers are sent as none. The first command, read as ASCII, is the URL appended
            // to the address prefix.
            this.pinPadCommunicator.Write(null, RequestMethodEnum.GET, Encoding.ASCII.GetString(request[0]));
            return this.Read();
        }
    }
}
