/*
 * Produces request bodies for a payment-terminal web API as byte arrays in a Windows-1252
 * encoding. Only GenericPinPadCommand yields content: either a token request form body, or a JSON
 * sale request built from the terminal id given to the constructor and an amount passed as the
 * generic value. Other commands in that switch return an empty array, and every other interface
 * member throws NotImplementedException.
 */
using Common.Enums;
using PinPadService.Enums;
using PinPadService.Enums.VivaWallet;
using PinPadService.Interfaces;
using Common.Encodings;
using Common.Helpers;
using static PinPadService.Models.VivaWallet.VWRequestModel;
using System;
using System.Text;
using System.Text.Json;

namespace PinPadService.BaseCommandsGenerators
{
    internal class VivaWalletAPIPinPadCommandsGenerator : IPinPadCommandsGenerator
    {
        /// <summary>
        /// A single static encoder, shared by all instances and used for every returned body.
        /// </summary>
        private static readonly BaseEncoding encoding = new Windows1252Encoding();
        /// <summary>
        /// Set once by the constructor; copied into each sale request.
        /// </summary>
        private string terminalID;
        private SupportedCountriesEnum supportedCountriesEnum;

		/// <summary>
		/// Stores the terminal id and the country value; neither is checked here.
		/// </summary>
		public VivaWalletAPIPinPadCommandsGenerator(string terminalID, SupportedCountriesEnum supportedCountriesEnum)
        {
			this.terminalID = terminalID;
			this.supportedCountriesEnum = supportedCountriesEnum;
		}
		/// <summary>
		/// Throws NotImplementedException, as do all members here except the constructor and
		/// GenericPinPadCommand.
		/// </summary>
		public byte[][] Authorization(decimal amount)
        {
            throw new NotImplementedException();
        }

        public byte[][] CloseConfirm(bool confirm = true)
        {
            throw new NotImplementedException();
        }

        public byte[][] DoTransaction(decimal amount, string sessionId = "")
        {
            throw new NotImplementedException();
        }

        public byte[][] EndDay()
        {
            throw new NotImplementedException();
        }

        public byte[][] EndTransaction()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// ChangeType to Command's own type boxes the argument and the cast unboxes it, so Command
        /// is expected to be VWalletAPIPinPadCommandEnum. Unlike MyPosPinPadCommandsGenerator, an
        /// unhandled command falls through to an empty array rather than throwing.
        /// </summary>
        public byte[][] GenericPinPadCommand<Command, Value>(Command command, Value value)
        {
            var viavawalletCommand = (VWalletAPIPinPadCommandEnum)Convert.ChangeType(command, typeof(Command));
            switch (viavawalletCommand)
            {
                case VWalletAPIPinPadCommandEnum.BearerToken:
                    // This is the form-encoded body of an OAuth 2.0 client-credentials token
                    // request; value is ignored.
                    return new byte[][] { encoding.GetBytes("grant_type=client_credentials") };
                case VWalletAPIPinPadCommandEnum.SearchPOSDevices:
                    break;
                case VWalletAPIPinPadCommandEnum.InitiateSalesRequest:
                    var payload = new Sale();
                    // A new session id is generated on each call instead of being taken from the
                    // caller.
                    payload.sessionId = StringHelper.GenerateRandomMaskedText();
                    payload.terminalId = this.terminalID;
                    payload.cashRegisterId = "PrinterService";
                    // Convert.ToDecimal reads the value (null gives 0), the result is multiplied
                    // by 100, and Convert.ToInt32 rounds half to even. So 12.345 becomes 1234.5
                    // and then 1234, while 12.50 becomes 1250. Results outside the Int32 range
                    // throw OverflowException.
                    payload.amount =Convert.ToInt32(Convert.ToDecimal(value) * 100);
                    payload.currencyCode = "978";
                    payload.merchantReference = "purchase payment";
                    payload.customerTrns = "1";
                    payload.preauth = false;
                    payload.maxInstalments = 0;
                    payload.tipAmount = 0;

                    // System.Text.Json serializes the sale with default options, and the JSON text
                    // is then encoded with the shared encoder.
                    return new byte[][] { encoding.GetBytes(JsonSerializer.Serialize(payload)) };
                case VWalletAPIPinPadCommandEnum.RefundTransaction:
                    break;
                case VWalletAPIPinPadCommandEnum.RetrieveSessionById:
                    break;
                case VWalletAPIPinPadCommandEnum.AbortSession:
                    break;
                default:
                    break;
            }
            // Reached by SearchPOSDevices, RefundTransaction, RetrieveSessionById, AbortSession
            // and any other value, so callers get an empty array and no exception.
            return new byte[0][];
        }

        public byte[][] GetStatus()
        {
            throw new NotImplementedException();
        }

        public byte[][] OpenConfirm(bool confirm = true)
        {
            throw new NotImplementedException();
        }

        public byte[][] Ping()
        {
            throw new NotImplementedException();
        }

        public byte[][] PinPadInfo()
        {
            throw new NotImplementedException();
        }

        public byte[][] Purchase(decimal amount)
        {
            throw new NotImplementedException();
        }

        public byte[][] Purchase(decimal amount, decimal tip)
        {
            throw new NotImplementedException();
        }

        public byte[][] PurchaseCode(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException();
        }

        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack)
        {
            throw new NotImplementedException();
        }

        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip)
        {
            throw new NotImplementedException();
        }

        public byte[][] ReceiveData(byte[] data)
        {
            throw new NotImplementedException();
        }

        public byte[][] Refound(decimal amount)
        {
            throw new NotImplementedException();
        }

        public byte[][] SendConfirm(bool confirm = true)
        {
            throw new NotImplementedException();
        }

        public byte[][] TestBankConnection()
        {
            throw new NotImplementedException();
        }

        public byte[][] Transaction(TransactionRecordEnum type)
        {
            throw new NotImplementedException();
        }

        public byte[][] TransactionCount()
        {
            throw new NotImplementedException();
        }

        public byte[][] VoidAuthorization(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException();
        }

        public byte[][] VoidPurchase(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException();
        }

        public byte[][] VoidPurchase(decimal amount, decimal tip, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException();
        }

        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException();
        }

        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException();
        }
    }
}
