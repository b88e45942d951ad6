/*
 * Drives a card terminal over a binary request/response protocol. Each public operation opens the
 * communicator and sends a status command. It goes on only when the parsed state is idle;
 * otherwise it throws PinPadTransactionError with TryAgain. It then sends the operation command,
 * reads the reply with the long first-byte wait, parses it into a response object and checks for a
 * cancelled or unauthorized outcome. QueryPinPad writes commands and remembers the last one in
 * lastcommand. ReadResponse assembles a length-prefixed frame byte by byte through ReadPinPadByte,
 * which turns read failures and timeouts into CommunicationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PinPadService.Models;
using Common.Interfaces;
using PinPadService.Interfaces;
using Common.Helpers;
using PinPadService.Helpers;
using System.Diagnostics;
using PinPadService.Extentions;
using PinPadService.Models.Ingenico;
using PinPadService.Models.Exceptions;
using PinPadService.Enums;
using PinPadService.Enums.Ingenico;

namespace PinPadService.BasePinPadServices
{
    class IngenicoPinPadService : BasePinPadService
    {

        bool isOpen = false;

        /// <summary>
        /// Default wait passed to TimeoutHelper for each single byte; status replies use it for
        /// every byte they read.
        /// </summary>
        const int PinPadResponseTimeout = 1000;
        /// <summary>
        /// Used only for the first byte of an operation reply (ReadResponse with extended true);
        /// every later byte falls back to PinPadResponseTimeout.
        /// </summary>
        const int EventTimeout = 120000;

        System.Globalization.CultureInfo printerCulture;

        /// <summary>
        /// Set after the write in either QueryPinPad overload, so a write that throws leaves the
        /// previous command here.
        /// </summary>
        protected byte[] lastcommand;

        public virtual int MaxCommandLength => 2048;

        /// <summary>
        /// The base class receives the command generator that builds every command sent below; only
        /// the first element of each array it returns is written.
        /// </summary>
        public IngenicoPinPadService(
           BasePinPadSettings pinPadSettings,
           ICommunicator pinPadCommunicator,
           Action<string, string[]> warningVisualizer)
           : base(pinPadSettings, new BaseCommandsGenerators.IngenicoPinPadCommandsGenerator(), pinPadCommunicator, warningVisualizer)
        {
        }

        /// <summary>
        /// After the idle check, DoTransaction is sent with an empty second argument. A Cancelled
        /// status becomes TryAgain, and any other transaction status is returned to the caller for
        /// inspection.
        /// </summary>
        public override IBaseTransaction MakePayment(decimal amount)
        {
            pinPadCommunicator.Open();
            
            // request state to IngenicoPINPAD
            this.QueryPinPad(commandGenerator.GetStatus()[0], 5189, "EXT DEVICE -> CARD READER", "CHECK STATE");

            // Per-byte short timeouts apply here, so a silent terminal raises
            // CommunicationException instead of blocking.
            var stateResponse = this.ReadResponse(false);

            IngenicoPinPadStateResponce stateResult = IngenicoPinPadResponse.CreateInstance<IngenicoPinPadStateResponce>(stateResponse);

            // Check if state OK
            if (stateResult.PedState != TAG_ECR_PED_STATE_enum.StateisIDLE)
            {
                // Result is set on the parsed state so the thrown error carries TryAgain together
                // with the States the terminal reported.
                stateResult.Result = CommunicationResult.TryAgain;
                throw new PinPadTransactionError(stateResult.Result, stateResult.States);
            }

            // Logged only once the idle check has passed.
            DebugHelper.Print(stateResponse, "CARD READER -> EXT DEVICE", "STATE RESULT");

            // Request TRANSACTION to IngenicoPINPAD
            this.QueryPinPad(commandGenerator.DoTransaction(amount, "")[0], 5188, "EXT DEVICE -> CARD READER", "DO TRANSACTION");

            // Read trasaction result, extended = true, timeoute is EventTimeout
            stateResponse = this.ReadResponse(true);

            // The reply bytes are parsed here only to test for cancellation; a new instance is
            // parsed from the same bytes for the return value.
            var transactionResult = IngenicoPinPadResponse.CreateInstance<IngenicoPinPadTransactionResponse>(stateResponse);

            if (transactionResult.TransactionState == TAG_EFT_TRANSACTION_STATUS_ENUM.Cancelled) {
                throw new PinPadTransactionError(CommunicationResult.TryAgain, transactionResult.States);
            }

            return IngenicoPinPadResponse.CreateInstance<IngenicoPinPadTransactionResponse>(stateResponse);
        }

        /// <summary>
        /// Same idle check and Cancelled handling as MakePayment, but the second command is built
        /// by Refound from the amount alone.
        /// </summary>
        public override IBaseTransaction VoidPayment(decimal amount, string referenceNumber, string authorizationCode)
        {
            pinPadCommunicator.Open();
            // request state to IngenicoPINPAD
            this.QueryPinPad(commandGenerator.GetStatus()[0], 5189, "EXT DEVICE -> CARD READER", "CHECK STATE");

            var stateResponse = this.ReadResponse(false);

            IngenicoPinPadStateResponce stateResult = IngenicoPinPadResponse.CreateInstance<IngenicoPinPadStateResponce>(stateResponse);

            // Check if state OK
            if (stateResult.PedState != TAG_ECR_PED_STATE_enum.StateisIDLE)
            {
                // Unlike MakePayment, the state's Result is left as parsed; TryAgain is passed
                // straight to the exception.
                throw new PinPadTransactionError(CommunicationResult.TryAgain, stateResult .States);
            }

            DebugHelper.Print(stateResponse, "CARD READER -> EXT DEVICE", "STATE RESULT");

            // Request TRANSACTION to IngenicoPINPAD
            this.QueryPinPad(commandGenerator.Refound(amount)[0], 5188, "EXT DEVICE -> CARD READER", "DO REFOUND");

            // Read trasaction result, extended = true, timeoute is EventTimeout
            stateResponse = this.ReadResponse(true);

             var transactionResult = IngenicoPinPadResponse.CreateInstance<IngenicoPinPadTransactionResponse>(stateResponse);

            if (transactionResult.TransactionState == TAG_EFT_TRANSACTION_STATUS_ENUM.Cancelled)
            {
                throw new PinPadTransactionError(CommunicationResult.TryAgain, transactionResult .States);
            }

            return IngenicoPinPadResponse.CreateInstance<IngenicoPinPadTransactionResponse>(stateResponse);

        }

        /// <summary>
        /// Runs a settlement after the idle check. Anything other than an Authorized settlement
        /// status throws TryAgain, and success returns an empty array because no per-transaction
        /// records are built from the reply.
        /// </summary>
        public override IBaseTransaction[] EndOfDay()
        {
            pinPadCommunicator.Open();
            // request state to IngenicoPINPAD
            this.QueryPinPad(commandGenerator.GetStatus()[0], 5189, "EXT DEVICE -> CARD READER", "CHECK STATE");

            var stateResponse = this.ReadResponse(false);

            IngenicoPinPadStateResponce stateResult = IngenicoPinPadResponse.CreateInstance<IngenicoPinPadStateResponce>(stateResponse);

            // Check if state OK
            if (stateResult.PedState != TAG_ECR_PED_STATE_enum.StateisIDLE)
            {
                stateResult.Result = CommunicationResult.TryAgain;
                throw new PinPadTransactionError(stateResult.Result, stateResult.States);
            }

            DebugHelper.Print(stateResponse, "CARD READER -> EXT DEVICE", "STATE RESULT");

            // Request TRANSACTION to IngenicoPINPAD
            this.QueryPinPad(commandGenerator.EndDay()[0], 5191, "EXT DEVICE -> CARD READER", "DO SETTLEMENT");

            // Read trasaction result, extended = true, timeoute is EventTimeout
            stateResponse = this.ReadResponse(true);

            var EODResult = IngenicoPinPadResponse.CreateInstance<IngenicoPinPadSettlement>(stateResponse);

            if (EODResult.SetlementStatus != TAG_EFT_SETTLEMENT_STATUS_ENUM.Authorized)
            {
                throw new PinPadTransactionError(CommunicationResult.TryAgain, EODResult .States);
            }

            return new List<ITransaction>().ToArray() ;
        }

        /// <summary>
        /// Requests the last stored record via Transaction(TransactionRecordEnum.Last) and parses
        /// the reply without checking its transaction status, so a cancelled last transaction is
        /// returned rather than thrown.
        /// </summary>
        public override IBaseTransaction GetLastTransaction()
        {
            pinPadCommunicator.Open();
            // request state to IngenicoPINPAD
            this.QueryPinPad(commandGenerator.GetStatus()[0], 5189, "EXT DEVICE -> CARD READER", "CHECK STATE");

            var stateResponse = this.ReadResponse(false);

            IngenicoPinPadStateResponce stateResult = IngenicoPinPadResponse.CreateInstance<IngenicoPinPadStateResponce>(stateResponse);

            // Check if state OK
            if (stateResult.PedState != TAG_ECR_PED_STATE_enum.StateisIDLE)
            {
                stateResult.Result = CommunicationResult.TryAgain;
                throw new PinPadTransactionError(stateResult.Result, stateResult.States);
            }

            // Request TRANSACTION to IngenicoPINPAD
            this.QueryPinPad(commandGenerator.Transaction(TransactionRecordEnum.Last)[0], 5188, "CARD READER -> EXT DEVICE", "GET LAST TRANSACTION");
            // Read trasaction result
            stateResponse = this.ReadResponse(true);
            //Parse trasaction result
            return IngenicoPinPadResponse.CreateInstance<IngenicoPinPadTransactionResponse>(stateResponse);
        }

        public override bool HasPrinter => true;

        /// <summary>
        /// Sends through the base class Write, with no port argument.
        /// </summary>
        protected void QueryPinPad(byte[] command, params string[] debugPurpose)
        {
            DebugHelper.Print(command, debugPurpose);
            this.Write(command);
            lastcommand = command;

        }

        /// <summary>
        /// Logs the command under the debugPurpose labels, then writes it to the given port on the
        /// communicator.
        /// </summary>
        protected void QueryPinPad(byte[] command, int port, params string[] debugPurpose)
        {
            DebugHelper.Print(command, debugPurpose);
            pinPadCommunicator.Write(command, port);
            lastcommand = command;
        }

        /// <summary>
        /// Copies the whole array into a new one a byte longer on every call; for example {1,2}
        /// with 3 gives {1,2,3}.
        /// </summary>
        public byte[] AddByteToArrayNext(byte[] bArray, byte newByte)
        {
            byte[] newArray = new byte[bArray.Length + 1];
            bArray.CopyTo(newArray, 0);
            newArray[bArray.Length] = newByte;
            return newArray;
        }

        /// <summary>
        /// Frames are 8 + N bytes: a 4-byte length N, four further bytes, then N bytes of payload.
        /// If the first four bytes decode to 20, reading goes on until 28 bytes are held. If they
        /// decode to 0, exactly 8 bytes are read.
        /// </summary>
        protected byte[] ReadResponse(bool extended)
        {
            byte[] allResponse = new byte[] {extended ?ReadPinPadByte(EventTimeout) : ReadPinPadByte() };

            while (allResponse.Length<4)
            {
                allResponse = AddByteToArrayNext(allResponse, ReadPinPadByte());
            }
            // BitConverter uses the machine's byte order, so on little-endian hardware the bytes
            // 14 00 00 00 give 20.
            int command_lenght = BitConverter.ToInt32(allResponse, 0);

            if (command_lenght == 0)
                for (int i = 0; i < 4; i++)
                    allResponse = AddByteToArrayNext(allResponse, ReadPinPadByte());
            else
            {
                // Loops until the array holds command_lenght + 8 bytes, reading one byte per pass
                // with the short timeout.
                while (command_lenght > (allResponse.Length - 8))
                {
                    allResponse = AddByteToArrayNext(allResponse, ReadPinPadByte());
                }
            }

            return allResponse;
        }

        /// <summary>
        /// Turns both failure paths into CommunicationException. A timeout reported by
        /// TimeoutHelper gives NO_RESPONSETIMEOUT. A negative value, including the -1 returned when
        /// ReadByte throws, gives NO_CONNECTION_TO_DEVICE.
        /// </summary>
        protected virtual byte ReadPinPadByte(int responseTimeOut = PinPadResponseTimeout)
        {
            int value;
            if (!TimeoutHelper.TimeoutFunc<int>(() =>
            {
                try
                {
                    return ReadByte();
                }
                catch (Exception rbe)
                {
                    // The exception is not rethrown; its messages and those along its
                    // inner-exception chain go only to debug output, and callers see the
                    // connection status instead.
                    System.Diagnostics.Debug.WriteLine("ReadByte Exception - " + rbe.Message);
                    for (Exception innerException = rbe;
                       innerException.InnerException != null;
                       innerException = innerException.InnerException)
                    {
                        System.Diagnostics.Debug.WriteLine("ReadByte Exception - " + innerException.Message);
                    }
                    return -1;
                }
            }, responseTimeOut, out value))
            {
                throw new Common.Exceptions.CommunicationException(Common.Enums.CommunicationStatusEnum.NO_RESPONSETIMEOUT);
            }
            if (value < 0)
            {
                throw new Common.Exceptions.CommunicationException(Common.Enums.CommunicationStatusEnum.NO_CONNECTION_TO_DEVICE);
            }
            return (byte)value;
        }

        /// <summary>
        /// Returns true whenever a complete status frame arrives, because ReadResponse never
        /// returns null. The state is not parsed, so a busy terminal still counts as connected.
        /// Only CommunicationException maps to false; exceptions from Open or the write propagate.
        /// </summary>
        public override bool IsPinPadConnection()
        {
            pinPadCommunicator.Open();
            // request state to IngenicoPINPAD
            this.QueryPinPad(commandGenerator.GetStatus()[0], 5189, "EXT DEVICE -> CARD READER", "CHECK STATE");

            byte[] stateResponse;
            try
            {
                stateResponse = this.ReadResponse(false);
            }
            catch (Common.Exceptions.CommunicationException)
            {
                return false;
            }

            if (stateResponse != null)
                return true;
            else
                return false;
        }
    }
}
