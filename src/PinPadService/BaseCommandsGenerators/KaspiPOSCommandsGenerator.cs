/*
 * Builds Kaspi POS requests as ASCII text made of a command's description followed by its value.
 * Purchase checks and formats the amount and hands it to GenericPinPadCommand, which rejects
 * Refund and returns the text as a single frame. The class keeps no state, and every other
 * operation throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Text;
using Common.Helpers;
using PinPadService.Enums;
using PinPadService.Enums.KaspiPOS;
using PinPadService.Interfaces;

namespace PinPadService.BaseCommandsGenerators
{
    internal class KaspiPOSCommandsGenerator : IPinPadCommandsGenerator
    {
        /// <summary>
        /// The path and query of a Kaspi POS request: the command's address followed by its value
        /// </summary>
        public byte[][] GenericPinPadCommand<Command, Value>(Command command, Value value)
        {
            // Casting through object requires command to unbox to KaspiPOSCommandsEnum; any other
            // type throws InvalidCastException.
            var kaspiCommand = (KaspiPOSCommandsEnum)(object)command;
            // Refund is turned away here even though it is a member of the command enum.
            if (kaspiCommand == KaspiPOSCommandsEnum.Refund)
            {
                throw new NotSupportedException(kaspiCommand.ToString());
            }

            // Convert.ToString with the invariant culture returns a string value unchanged and
            // gives an empty string for null, so a null value sends only the description.
            // Characters outside ASCII are encoded as '?'.
            return new[] { Encoding.ASCII.GetBytes(EnumExtension.GetEnumDescription(kaspiCommand) + Convert.ToString(value, CultureInfo.InvariantCulture)) };
        }

        public byte[][] Purchase(decimal amount)
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            // The "0" format rounds to a whole number with no fraction, so 1500.00 is sent as
            // "1500". Because the value is already a string, GenericPinPadCommand appends it
            // unchanged.
            return GenericPinPadCommand(KaspiPOSCommandsEnum.Payment, amount.ToString("0", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// From here to the end of the class, the operations have no Kaspi request and throw
        /// NotSupportedException.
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
    }
}
