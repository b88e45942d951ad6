/*
 * Runs card payments and end-of-day on a Borica-style pin pad over a byte protocol. Each operation
 * opens the communicator, takes the command pair from a BoricaPinPadCommandsGenerator and sends
 * the two commands in order through QueryPinPad. Each raw reply becomes a typed response, and a
 * reply reporting an abort stops the sequence with PinPadTransactionError. QueryPinPad resends
 * while the pad answers NAK and acknowledges an accepted frame with ACK. ReadResponse checks the
 * STX…ETX frame and its XOR checksum, and ReadByte turns a read timeout into NAK so silence feeds
 * the same retry path. Functions the pad lacks throw NotImplementedException.
 */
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
using PinPadService.Models.Exceptions;

namespace PinPadService.BasePinPadServices
{
    internal abstract class BoricaPinPadService : BasePinPadService
    {
        /// <summary>
        /// Per-byte wait passed to TimeoutHelper for ordinary reads, including every byte inside a
        /// frame and the checksum byte.
        /// </summary>
        private const int ResponseTimeout = 600;
        /// <summary>
        /// Pause in milliseconds before QueryPinPad resends a command the pad answered with NAK.
        /// </summary>
        private const int RepeatTimeout = 1200;
        /// <summary>
        /// Longer wait, in the same unit as ResponseTimeout, for the byte after an ACK when
        /// QueryPinPad is called with extended set.
        /// </summary>
        private const int EventTimeout = 60000;
        /// <summary>
        /// Framing bytes of the link: a reply frame runs from STX to ETX and is followed by one
        /// checksum byte, and ACK or NAK alone confirm or reject a frame.
        /// </summary>
        private const byte STX = 0x2;
        private const byte ETX = 0x3;
        private const byte ACK = 0x6;
        private const byte NAK = 0x15;

        protected BoricaPinPadService(BasePinPadSettings pinPadSettings, ICommunicator communicator, Action<string, string[]> warningVisualizer)
            : base(pinPadSettings, new BoricaPinPadCommandsGenerator(), communicator, warningVisualizer)
        {
        }

        public virtual int MaxCommandLength => 256;

        public override bool HasPrinter => true;

        /// <summary>
        /// Sends two commands in sequence. The first runs with extended off, so after the pad's ACK
        /// its frame must arrive within ResponseTimeout. The second uses the default extended mode
        /// and may wait up to EventTimeout. The result is wrapped in a one-element array.
        /// </summary>
        public override IBaseTransaction[] EndOfDay()
        {
            this.pinPadCommunicator.Open();

            var endDayCommands = this.commandGenerator.EndDay();
            var result = BoricaPinPadResponse.CreateInstance<BoricaPinPadRangeResponse>(this.QueryPinPad(endDayCommands[0], false));

            // An abort reply is re-read as an abort response only to get its Result and States for
            // the exception, so the second command is never sent.
            if (result.InternalResponse == BoricaPinPadResponseEnum.RequestAbort)
            {
                var errorResult = BoricaPinPadResponse.CreateInstance<BoricaPinPadAbortResponse>(result);

                throw new PinPadTransactionError(errorResult.Result, errorResult.States);
            }

            result = BoricaPinPadResponse.CreateInstance<BoricaPinPadRangeResponse>(this.QueryPinPad(endDayCommands[1]));

            if (result.InternalResponse == BoricaPinPadResponseEnum.RequestAbort)
            {
                var errorResult = BoricaPinPadResponse.CreateInstance<BoricaPinPadAbortResponse>(result);

                throw new PinPadTransactionError(errorResult.Result, errorResult.States);
            }

            // The second reply is re-read as an end-of-day success response.
            return new IBaseTransaction[] { BoricaPinPadResponse.CreateInstance<BoricaPinPadEndDaySucceedResponse>(result) };
        }

        /// <summary>
        /// Same two-step exchange as EndOfDay, with the amount built into the commands. The second
        /// command explicitly allows the EventTimeout wait after ACK.
        /// </summary>
        public override IBaseTransaction MakePayment(decimal amount)
        {
            this.pinPadCommunicator.Open();

            var purchaseCommands = this.commandGenerator.Purchase(amount);
            var result = BoricaPinPadResponse.CreateInstance<BoricaPinPadRangeResponse>(this.QueryPinPad(purchaseCommands[0], false));

            if (result.InternalResponse == BoricaPinPadResponseEnum.RequestAbort)
            {
                var errorResult = BoricaPinPadResponse.CreateInstance<BoricaPinPadAbortResponse>(result);

                throw new PinPadTransactionError(errorResult.Result, errorResult.States);
            }

            result = BoricaPinPadResponse.CreateInstance<BoricaPinPadRangeResponse>(this.QueryPinPad(purchaseCommands[1], true));

            if (result.InternalResponse == BoricaPinPadResponseEnum.RequestAbort)
            {
                var errorResult = BoricaPinPadResponse.CreateInstance<BoricaPinPadAbortResponse>(result);

                throw new PinPadTransactionError(errorResult.Result, errorResult.States);
            }

            // The second reply, not the first, becomes the returned payment transaction.
            return BoricaPinPadResponse.CreateInstance<BoricaPinPadAmountSucceedResponse>(result);
        }

        /// <summary>
        /// Follows the MakePayment sequence with a cash-back amount, and its second step also uses
        /// the default extended mode.
        /// </summary>
        public override IBaseTransaction MakePaymentWithCashBack(decimal amount, decimal cashBack)
        {
            this.pinPadCommunicator.Open();

            var purchaseCommands = this.commandGenerator.PurchaseWithCashBack(amount, cashBack);
            var result = BoricaPinPadResponse.CreateInstance<BoricaPinPadRangeResponse>(this.QueryPinPad(purchaseCommands[0], false));

            if (result.InternalResponse == BoricaPinPadResponseEnum.RequestAbort)
            {
                var errorResult = BoricaPinPadResponse.CreateInstance<BoricaPinPadAbortResponse>(result);

                throw new PinPadTransactionError(errorResult.Result, errorResult.States);
            }

            result = BoricaPinPadResponse.CreateInstance<BoricaPinPadRangeResponse>(this.QueryPinPad(purchaseCommands[1]));

            if (result.InternalResponse == BoricaPinPadResponseEnum.RequestAbort)
            {
                var errorResult = BoricaPinPadResponse.CreateInstance<BoricaPinPadAbortResponse>(result);

                throw new PinPadTransactionError(errorResult.Result, errorResult.States);
            }

            return BoricaPinPadResponse.CreateInstance<BoricaPinPadAmountCashBackSucceedResponse>(result);
        }

        /// <summary>
        /// Tip payments, pre-authorization, voids, transaction queries and the bank test all report
        /// the localized unsupported-function message instead of talking to the pad.
        /// </summary>
        public override IBaseTransaction MakePayment(decimal amount, decimal tip)
        {
            throw new NotImplementedException(LocalizationService.GetValue(nameof(Tags.strNotSupportedFunction)));
        }

        public override IBaseTransaction FinishAuthorization(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException(LocalizationService.GetValue(nameof(Tags.strNotSupportedFunction)));
        }

        public override IBaseTransaction[] GetAllTransactions()
        {
            throw new NotImplementedException(LocalizationService.GetValue(nameof(Tags.strNotSupportedFunction)));
        }

        public override IBaseTransaction GetLastTransaction()
        {
            throw new NotImplementedException(LocalizationService.GetValue(nameof(Tags.strNotSupportedFunction)));
        }

        public override IBaseTransaction MakePaymentWithCashBack(decimal amount, decimal cashBack, decimal tip)
        {
            throw new NotImplementedException(LocalizationService.GetValue(nameof(Tags.strNotSupportedFunction)));
        }

        public override IBaseTransaction StartAuthorization(decimal amount)
        {
            throw new NotImplementedException(LocalizationService.GetValue(nameof(Tags.strNotSupportedFunction)));
        }

        public override IBaseTransaction TestBankConnection()
        {
            throw new NotImplementedException(LocalizationService.GetValue(nameof(Tags.strNotSupportedFunction)));
        }

        public override IBaseTransaction VoidAuthorization(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException(LocalizationService.GetValue(nameof(Tags.strNotSupportedFunction)));
        }

        public override IBaseTransaction VoidPayment(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException(LocalizationService.GetValue(nameof(Tags.strNotSupportedFunction)));
        }

        public override IBaseTransaction VoidPaymentWithCashBack(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException(LocalizationService.GetValue(nameof(Tags.strNotSupportedFunction)));
        }

        /// <summary>
        /// Writes the command and reads until the reply is not NAK. A NAK may come from the pad or
        /// from a ReadByte timeout. Trace: write 1 → NAK (attempt 0) → wait, write 2 → NAK (1) →
        /// write 3 → NAK (2) → write 4 → NAK (3 &gt; 2) → Timeout exception. That makes four writes
        /// at most. Indexing [0] relies on ReadResponse always returning at least one byte.
        /// </summary>
        protected byte[] QueryPinPad(byte[] command, bool extended = true)
        {
            var answerAttempt = 0;
            this.Write(command);
            byte[] bytes;

            while ((bytes = this.ReadResponse(extended))[0] == NAK)
            {
                if (answerAttempt > 2)
                {
                    throw new CommunicationException(CommunicationStatusEnum.Timeout);
                }

                using (EventWaitHandle eventWaitHandle = new ManualResetEvent(false))
                {
                    eventWaitHandle.WaitOne(TimeSpan.FromMilliseconds(RepeatTimeout));
                }

                ++answerAttempt;
                this.Write(command);
            }

            // Acknowledges the good frame, then pauses 100 ms before the caller may send the next
            // command.
            this.Write(new byte[] { ACK });

            using (EventWaitHandle eventWaitHandle = new ManualResetEvent(false))
            {
                eventWaitHandle.WaitOne(TimeSpan.FromMilliseconds(100));
            }

            return bytes;
        }

        /// <summary>
        /// Returns either a single NAK byte or a whole frame: STX, body, ETX and checksum.
        /// </summary>
        private byte[] ReadResponse(bool extended = true)
        {
            var bytes = new List<byte>() { this.ReadByte(responseTimeOut: ResponseTimeout) };

            // Leading ACK bytes mean the pad took the command. Each one is dropped by overwriting
            // slot 0, and the next byte is read with the longer EventTimeout when extended is set.
            while (bytes[0] == ACK || bytes[0] == NAK)
            {
                if (bytes[0] == NAK)
                {
                    return bytes.ToArray();
                }

                bytes[0] = this.ReadByte(responseTimeOut: extended ? EventTimeout : ResponseTimeout);
            }

            // After the ACK and NAK cases, anything but STX is a framing error.
            if (bytes[0] != STX)
            {
                throw new CommunicationException(CommunicationStatusEnum.Format);
            }

            byte tail;

            // A NAK while reading the body, which a timed-out ReadByte also produces, aborts the
            // read as a timeout.
            while ((tail = this.ReadByte(responseTimeOut: ResponseTimeout)) != ETX)
            {
                if (tail == NAK)
                {
                    throw new CommunicationException(CommunicationStatusEnum.Timeout);
                }

                bytes.Add(tail);
            }

            bytes.Add(tail);

            // The checksum is the XOR of every byte after STX up to and including ETX. Example:
            // STX 0x31 0x32 ETX gives 0x31^0x32 = 0x03, then ^0x03 = 0x00, so the next byte must
            // be 0x00.
            byte checkSum = 0x00;

            for (var i = 1; i < bytes.Count; i++)
            {
                checkSum ^= bytes[i];
            }

            // The received checksum byte is kept in the returned array after ETX.
            bytes.Add(this.ReadByte(responseTimeOut: ResponseTimeout));

            if (checkSum != bytes.Last())
            {
                throw new CommunicationException(CommunicationStatusEnum.Format);
            }

            return bytes.ToArray();
        }

        /// <summary>
        /// Reads a block through the base class under TimeoutHelper and returns null when the time
        /// runs out.
        /// </summary>
        protected virtual byte[] Read(int responseTimeOut = ResponseTimeout)
        {
            if (!TimeoutHelper.TimeoutFunc(() =>
            {
                try
                {
                    return base.Read();
                }
                catch (Exception exp)
                {
                    // Logs the exception messages to the debug output, then rethrows them as a
                    // CommunicationException with status Other.
                    Debug.WriteLine("ReadByte Exception - " + exp.Message);

                    for (var inner_exp = exp; inner_exp.InnerException != null; inner_exp = inner_exp.InnerException)
                    {
                        Debug.WriteLine("ReadByte Exception - " + inner_exp.Message);
                    }

                    throw new CommunicationException(CommunicationStatusEnum.Other);
                }
            }, responseTimeOut, out var bytes))
            {
                return null;
            }

            if (bytes.Length < 0)
            {
                throw new CommunicationException(CommunicationStatusEnum.Other);
            }

            return bytes;
        }
        
        /// <summary>
        /// Reads one byte under TimeoutHelper. An expired wait returns NAK rather than throwing, so
        /// callers treat silence exactly like a pad rejection. A negative value from the base read,
        /// or any exception it throws, becomes a CommunicationException with status Other.
        /// </summary>
        protected virtual byte ReadByte(int responseTimeOut = ResponseTimeout)
        {
            if (!TimeoutHelper.TimeoutFunc(() =>
            {
                try
                {
                    return base.ReadByte();
                }
                catch (Exception exp)
                {
                    Debug.WriteLine("ReadByte Exception - " + exp.Message);

                    for (var inner_exp = exp; inner_exp.InnerException != null; inner_exp = inner_exp.InnerException)
                    {
                        Debug.WriteLine("ReadByte Exception - " + inner_exp.Message);
                    }

                    throw new CommunicationException(CommunicationStatusEnum.Other);
                }
            }, responseTimeOut, out var @byte))
            {
                return NAK;
            }

            if (@byte < 0)
            {
                throw new CommunicationException(CommunicationStatusEnum.Other);
            }

            return (byte)@byte;
        }

        /// <summary>
        /// Probes the pad with the first status command. Any CommunicationException from
        /// QueryPinPad or ReadResponse, such as four NAK replies, a bad frame or a checksum
        /// mismatch, yields false. Other exceptions propagate. Any non-null parsed reply, including
        /// an abort, yields true.
        /// </summary>
        public override bool IsPinPadConnection()
        {
            this.pinPadCommunicator.Open();

            var getStatusCommands = this.commandGenerator.GetStatus();
            BoricaPinPadRangeResponse result;

            try
            {
                result = BoricaPinPadResponse.CreateInstance<BoricaPinPadRangeResponse>(this.QueryPinPad(getStatusCommands[0], false));
            }
            catch (CommunicationException)
            {
                return false;
            }

            if (result != null)
                return true;
            else
                return false;
        }
    }
}
