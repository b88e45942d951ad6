/*
 * Gives pin pad services a common base in which every transaction operation throws
 * NotImplementedException with the localised "not supported" text, so a concrete service supports
 * only what it overrides. All traffic goes through the one ICommunicator passed to the
 * constructor. The protected Open, Write, Read and ReadByte forward to it, and Disconnect and
 * Dispose both close it. ReadPinPadByte puts a time limit on Read and turns an overrun into a
 * CommunicationException with Timeout status.
 */
using System;
using System.Diagnostics;
using Common.Enums;
using Common.Exceptions;
using Common.Helpers;
using Common.Interfaces;
using Common.Resources;
using PinPadService.Interfaces;
using PinPadService.Models;

namespace PinPadService.BasePinPadServices
{
    internal abstract class BasePinPadService : PlatformSpecificPinPadService
    {
        #region Fields

        protected IPinPadCommandsGenerator commandGenerator;

        /// <summary>
        /// This is the single connection to the pin pad. This class closes it on Disconnect and
        /// Dispose but never creates it.
        /// </summary>
        protected ICommunicator pinPadCommunicator;

        #endregion

        #region Constructors and destructors

        protected BasePinPadService(
            BasePinPadSettings pinPadSettings,
            IPinPadCommandsGenerator commandGenerator,
            ICommunicator pinPadCommunicator,
            Action<string, string[]> warningVisualizer)
        {
            this.commandGenerator = commandGenerator;
            this.pinPadCommunicator = pinPadCommunicator;
        }

        #endregion

        #region Operations that a pin pad does not support unless its service says so

        /// <summary>
        /// A service overrides only the operations its device supports, so calling any other one
        /// fails loudly instead of silently doing nothing.
        /// </summary>
        public override IBaseTransaction StartAuthorization(decimal amount) => throw NotSupportedFunction();

        public override IBaseTransaction VoidAuthorization(decimal amount, string referenceNumber, string authorizationCode) => throw NotSupportedFunction();

        public override IBaseTransaction FinishAuthorization(decimal amount, string referenceNumber, string authorizationCode) => throw NotSupportedFunction();

        public override IBaseTransaction RefoundPayment(decimal amount) => throw NotSupportedFunction();

        public override IBaseTransaction MakePayment(decimal amount, decimal tip) => throw NotSupportedFunction();

        public override IBaseTransaction MakePaymentWithCashBack(decimal amount, decimal cashBack) => throw NotSupportedFunction();

        public override IBaseTransaction MakePaymentWithCashBack(decimal amount, decimal cashBack, decimal tip) => throw NotSupportedFunction();

        public override IBaseTransaction TestBankConnection() => throw NotSupportedFunction();

        public override IBaseTransaction VoidPayment(decimal amount, string referenceNumber, string authorizationCode) => throw NotSupportedFunction();

        public override IBaseTransaction VoidPaymentWithCashBack(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode) => throw NotSupportedFunction();

        public override IBaseTransaction[] GetAllTransactions() => throw NotSupportedFunction();

        public override IBaseTransaction GetLastTransaction() => throw NotSupportedFunction();

        public override IBaseTransaction[] EndOfDay() => throw NotSupportedFunction();

        /// <summary>
        /// The connection check is unsupported by default too, so a service that cannot test its
        /// pin pad throws here rather than answering false.
        /// </summary>
        public override bool IsPinPadConnection() => throw NotSupportedFunction();

        #endregion

        #region Public methods

        public override void Disconnect()
        {
            this.pinPadCommunicator.Close();
        }

        public override void Dispose()
        {
            this.Dispose(true);
            // Finalization is skipped because Dispose has already closed the communicator.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Protected members

        /// <summary>
        /// Follows the standard dispose pattern: only an explicit Dispose (disposing true) closes
        /// the communicator. An override that frees more should call this base.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.pinPadCommunicator.Close();
            }
        }

        protected void Open()
        {
            this.pinPadCommunicator.Open();
        }

        protected void Write(byte[] data)
        {
            this.pinPadCommunicator.Write(data);
        }

        protected byte[] Read()
        {
            return this.pinPadCommunicator.Read();
        }

        protected int ReadByte()
        {
            return this.pinPadCommunicator.ReadByte();
        }

        /// <summary>
        /// The bytes that arrived from the pin pad within the timeout
        /// </summary>
        protected virtual byte[] ReadPinPadByte(int timeout)
        {
            // Read runs on its own thread. Because the delegate's target is this service, a read
            // that overran is picked up again by the next TimeoutFunc call here instead of a
            // second read starting beside it.
            if (!TimeoutHelper.TimeoutFunc(this.Read, timeout, out var bytes))
            {
                // For example, with a timeout of 3000 and a pin pad silent for 3 s, the caller
                // gets CommunicationException(Timeout) while the read keeps waiting for the next
                // attempt.
                throw new CommunicationException(CommunicationStatusEnum.Timeout);
            }

            return bytes;
        }

        protected void WriteToLog(string action, object data, TypeCommunicationEnum type)
        {
            // Byte arrays are written as dash-separated hex, such as 02-31-03, and anything else
            // by ToString. Output goes to Debug listeners only, in builds with DEBUG defined.
            Debug.WriteLine($"{type} {action}: {(data is byte[] bytes ? BitConverter.ToString(bytes) : data)}");
        }

        private static NotImplementedException NotSupportedFunction()
        {
            // Callers that catch by type must expect NotImplementedException here. If the resource
            // is missing, the message falls back to the key name.
            return new NotImplementedException(LocalizationService.GetValue(nameof(Tags.strNotSupportedFunction)));
        }

        #endregion
    }
}
