/*
 * Talks to a card reader with framed bytes for refund, purchase and purchase-with-cashback, and
 * throws an unsupported-function error for the other base operations. Each supported call opens
 * the communicator, exchanges a ping through ExecuteCommand, sleeps 250 ms, sends the generated
 * command, then keeps reading frames while the device answers Hold. ExecuteCommand owns the
 * handshake: it resends a command until some byte other than NAK arrives, then reads the reply
 * with ReadResponse and acknowledges it. ReadResponse reads up to ETX and verifies an XOR checksum
 * byte. ReadByte adds a timeout that reports silence as NAK.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Common.Enums;
using Common.Exceptions;
using Common.Helpers;
using Common.Interfaces;
using Common.Resources;
using PinPadService.BaseCommandsGenerators;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models;

#endregion

namespace PinPadService.BasePinPadServices
{
    internal abstract class RaiffeisenPinPadService : BasePinPadService
    {
        /// <summary>
        /// Default wait per byte in milliseconds, also used as the first wait for the command
        /// acknowledgment.
        /// </summary>
        private const int ResponseTimeout = 3000;
        /// <summary>
        /// Pause in milliseconds between the ping and the transaction command.
        /// </summary>
        private const int PostHandshakeTimeout = 250;
        /// <summary>
        /// Longer wait used after a refused command and for each frame that arrives after Hold.
        /// </summary>
        private const int EventTimeout = 60000;
        /// <summary>
        /// Frame terminator and the single-byte acknowledgments, as ASCII control codes; NAK also
        /// stands in for a read timeout.
        /// </summary>
        private const byte ETX = 0x03;
        private const byte ACK = 0x06;
        private const byte NAK = 0x15;

        protected RaiffeisenPinPadService(BasePinPadSettings pinPadSettings, ICommunicator communicator, Action<string, string[]> warningVisualizer) : base(pinPadSettings, new RaiffeisenPinPadCommandsGenerator(), communicator, warningVisualizer)
        {
        }

        public override bool HasPrinter => true;

        /// <summary>
        /// Unsupported here; throws NotImplementedException carrying the localized text.
        /// </summary>
        public override IBaseTransaction[] EndOfDay()
        {
            throw new NotImplementedException(LocalizationService.GetValue("strNotSupportedFunction"));
        }

        /// <summary>
        /// Refund runs the same sequence as a purchase: ping, pause, Refound command, Hold wait,
        /// then parse as an amount response.
        /// </summary>
        public override IBaseTransaction RefoundPayment(decimal amount)
        {
            pinPadCommunicator.Open();
            var result = ExecuteCommand(commandGenerator.Ping()[0]);
            RaiffeisenPinPadResponse.CreateInstance<RaiffeisenPinPadResponse>(result);

            // WaitOne on an event nobody sets acts as a fixed 250 ms sleep.
            using (var waiter = new ManualResetEvent(false))
            {
                waiter.WaitOne(TimeSpan.FromMilliseconds(PostHandshakeTimeout));
            }

            // Only element 0 of the generated command array goes to the device.
            result = ExecuteCommand(commandGenerator.Refound(amount)[0]);
            var response = RaiffeisenPinPadResponse.CreateInstance<RaiffeisenPinPadResponse>(result);

            // A non-final Hold message keeps the loop going. Each further frame is read with the
            // 60 s EventTimeout and, unlike in ExecuteCommand, no ACK is sent for it.
            while (!response.IsResponse && response.TransactionType == RaiffeisenPinPadCommandEnum.Hold)
            {
                result = ReadResponse(EventTimeout);
                response = RaiffeisenPinPadResponse.CreateInstance<RaiffeisenPinPadResponse>(result);
            }

            // The final frame is parsed a second time into the amount response type.
            return RaiffeisenPinPadResponse.CreateInstance<RaiffeisenPinPadAmountResponse>(result);
        }

        /// <summary>
        /// If the ping runs out of retries, the CommunicationException leaves the method before any
        /// purchase command is written.
        /// </summary>
        public override IBaseTransaction MakePayment(decimal amount)
        {
            pinPadCommunicator.Open();
            var result = ExecuteCommand(commandGenerator.Ping()[0]);
            RaiffeisenPinPadResponse.CreateInstance<RaiffeisenPinPadResponse>(result);

            using (var waiter = new ManualResetEvent(false))
            {
                waiter.WaitOne(TimeSpan.FromMilliseconds(PostHandshakeTimeout));
            }

            result = ExecuteCommand(commandGenerator.Purchase(amount)[0]);
            var response = RaiffeisenPinPadResponse.CreateInstance<RaiffeisenPinPadResponse>(result);

            while (!response.IsResponse && response.TransactionType == RaiffeisenPinPadCommandEnum.Hold)
            {
                result = ReadResponse(EventTimeout);
                response = RaiffeisenPinPadResponse.CreateInstance<RaiffeisenPinPadResponse>(result);
            }

            // The last frame read is turned into the amount response handed back.
            return RaiffeisenPinPadResponse.CreateInstance<RaiffeisenPinPadAmountResponse>(result);
        }

        /// <summary>
        /// Identical to MakePayment except for the command sent and the cashback response type
        /// built from the final frame.
        /// </summary>
        public override IBaseTransaction MakePaymentWithCashBack(decimal amount, decimal cashBack)
        {
            pinPadCommunicator.Open();
            var result = ExecuteCommand(commandGenerator.Ping()[0]);
            RaiffeisenPinPadResponse.CreateInstance<RaiffeisenPinPadResponse>(result);

            using (var waiter = new ManualResetEvent(false))
            {
                waiter.WaitOne(TimeSpan.FromMilliseconds(PostHandshakeTimeout));
            }

            result = ExecuteCommand(commandGenerator.PurchaseWithCashBack(amount, cashBack)[0]);
            var response = RaiffeisenPinPadResponse.CreateInstance<RaiffeisenPinPadResponse>(result);

            while (!response.IsResponse && response.TransactionType == RaiffeisenPinPadCommandEnum.Hold)
            {
                result = ReadResponse(EventTimeout);
                response = RaiffeisenPinPadResponse.CreateInstance<RaiffeisenPinPadResponse>(result);
            }

            return RaiffeisenPinPadResponse.CreateInstance<RaiffeisenPinPadAmountCashBackResponse>(result);
        }

        /// <summary>
        /// The remaining overrides reject the call with the localized unsupported-function message.
        /// </summary>
        public override IBaseTransaction MakePayment(decimal amount, decimal tip)
        {
            throw new NotImplementedException(LocalizationService.GetValue("strNotSupportedFunction"));
        }

        public override IBaseTransaction FinishAuthorization(decimal amount, string referenceNumber,
            string authorizationCode)
        {
            throw new NotImplementedException(LocalizationService.GetValue("strNotSupportedFunction"));
        }

        public override IBaseTransaction[] GetAllTransactions()
        {
            throw new NotImplementedException(LocalizationService.GetValue("strNotSupportedFunction"));
        }

        public override IBaseTransaction GetLastTransaction()
        {
            throw new NotImplementedException(LocalizationService.GetValue("strNotSupportedFunction"));
        }

        public override IBaseTransaction MakePaymentWithCashBack(decimal amount, decimal cashBack, decimal tip)
        {
            throw new NotImplementedException(LocalizationService.GetValue("strNotSupportedFunction"));
        }

        public override IBaseTransaction StartAuthorization(decimal amount)
        {
            throw new NotImplementedException(LocalizationService.GetValue("strNotSupportedFunction"));
        }

        public override IBaseTransaction TestBankConnection()
        {
            throw new NotImplementedException(LocalizationService.GetValue("strNotSupportedFunction"));
        }

        public override IBaseTransaction VoidAuthorization(decimal amount, string referenceNumber,
            string authorizationCode)
        {
            throw new NotImplementedException(LocalizationService.GetValue("strNotSupportedFunction"));
        }

        public override IBaseTransaction VoidPayment(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException(LocalizationService.GetValue("strNotSupportedFunction"));
        }

        public override IBaseTransaction VoidPaymentWithCashBack(decimal amount, decimal cashBack,
            string referenceNumber,
            string authorizationCode)
        {
            throw new NotImplementedException(LocalizationService.GetValue("strNotSupportedFunction"));
        }

        /// <summary>
        /// Every outgoing write, including single ACK and NAK bytes, is first logged with its
        /// direction tag.
        /// </summary>
        protected void QueryPinPad(byte[] command, params string[] debugPurpose)
        {
            DebugHelper.Print(command, debugPurpose);
            Write(command);
        }

        /// <summary>
        /// TimeoutFunc gives up after responseTimeOut ms; the method then logs and returns NAK, so
        /// callers need no separate timeout path. Exceptions from the base read become
        /// CommunicationException with NoPinpadResponse, as does a negative read value.
        /// </summary>
        protected virtual byte ReadByte(int responseTimeOut = ResponseTimeout)
        {
            if (!TimeoutHelper.TimeoutFunc(() =>
            {
                try
                {
                    return base.ReadByte();
                }
                catch (Exception)
                {
                    throw new CommunicationException(CommunicationStatusEnum.NoPinpadResponse);
                }
            }, responseTimeOut, out var result))
            {
                Debug.WriteLine($"TIMEOUT - {responseTimeOut}");

                return NAK;
            }

            if (result < 0)
            {
                throw new CommunicationException(CommunicationStatusEnum.NoPinpadResponse);
            }

            return (byte)result;
        }

        /// <summary>
        /// Phase one tries the command up to three times: write it, read one byte, and stop on
        /// anything but NAK. A NAK or a silent device causes a resend and switches the wait to
        /// 60000 ms, which also governs the reply read. Phase two reads the reply up to three
        /// times, writing ACK for a good frame and NAK after a CommunicationException. Either phase
        /// running out throws RunOutOfExecuteCommandRetries.
        /// </summary>
        private byte[] ExecuteCommand(byte[] command)
        {
            var waiting = ResponseTimeout;

            for (var i = 0;; i++)
            {
                if (i == 3)
                {
                    throw new CommunicationException(CommunicationStatusEnum.RunOutOfExecuteCommandRetries);
                }

                QueryPinPad(command, "EXT DEVICE -> CARD READER");

                if (ReadByte(waiting) != NAK)
                {
                    break;
                }

                waiting = EventTimeout;
            }

            byte[] result;

            // Keeps the longer wait if phase one needed it.
            for (var i = 0; ; i++)
            {
                if (i == 3)
                {
                    throw new CommunicationException(CommunicationStatusEnum.RunOutOfExecuteCommandRetries);
                }

                try
                {
                    result = ReadResponse(waiting);

                    QueryPinPad(new[] { ACK }, "EXT DEVICE -> CARD READER");
                }
                catch (CommunicationException)
                {
                    QueryPinPad(new[] { NAK }, "EXT DEVICE -> CARD READER");

                    continue;
                }

                break;
            }

            return result;
        }

        /// <summary>
        /// The caller's timeout applies only to the first byte; the rest use 3000 ms each.
        /// </summary>
        private byte[] ReadResponse(int responseTimeOut)
        {
            var response = new List<byte> { ReadByte(responseTimeOut) };
            byte responseByte;

            while ((responseByte = ReadByte()) != ETX)
            {
                // Any NAK before ETX, whether sent by the device or produced by a timeout, aborts
                // the frame with status Timeout.
                if (responseByte == NAK)
                {
                    throw new CommunicationException(CommunicationStatusEnum.Timeout);
                }

                response.Add(responseByte);
            }

            response.Add(responseByte);
            // The checksum covers every byte from the second up to and including ETX. Example:
            // 0x02, 0x41, 0x42, 0x03 gives 0x41 ^ 0x42 = 0x03, then 0x03 ^ 0x03 = 0x00, so the
            // checksum byte must be 0x00.
            byte lrc = 0;

            for (var i = 1; i < response.Count; i++)
            {
                lrc ^= response[i];
            }

            response.Add(ReadByte());

            // A mismatch raises CommunicationException; inside ExecuteCommand that leads to a NAK
            // and another read.
            if (lrc != response.Last())
            {
                throw new CommunicationException(CommunicationStatusEnum.RunOutOfExecuteCommandRetries);
            }

            // The logged and returned frame includes the checksum byte.
            DebugHelper.Print(response.ToArray(), "CARD READER -> EXT DEVICE");

            return response.ToArray();
        }

        public override bool IsPinPadConnection()
        {
            return true;
        }
    }
}
