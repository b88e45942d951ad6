/*
 * Wraps a session result fetched from the Viva Wallet API as a response object, and maps that
 * session onto the transaction interface used for card payments. CreateInstance builds the wrapper
 * and stores the session. After that, each transaction property reads straight from the session
 * every time it is accessed, turning loosely typed fields into values with ToString or Convert.
 * The nested request and response classes are plain data shapes for the sale request, the session
 * result and an access token.
 */
using System;
using Common.Interfaces;
using PinPadService.Interfaces;
using PinPadService.Enums.VivaWallet;
using PinPadService.Models.VivaWalletResponce;

namespace PinPadService.Models.VivaWallet
{
    class VivaWalletApiResponce : IResponse
    {
        /// <summary>
        /// Set only through CreateInstance, because Initialize is private. Every property of the
        /// transaction subclass dereferences it, so an instance built with plain new has nothing to
        /// read.
        /// </summary>
        public VWResponseModel.RetriveSession SessionResult;

        /// <summary>
        /// Not provided for API responses; any read throws NotSupportedException.
        /// </summary>
        public string[] States => throw new NotSupportedException();

        /// <summary>
        /// Creates T with its parameterless constructor and then stores the session, so callers get
        /// a ready wrapper in one call. Passing the transaction subclass as T exposes
        /// IBaseTransaction.
        /// </summary>
        public static T CreateInstance<T>(VWResponseModel.RetriveSession session) where T : VivaWalletApiResponce, new()
        {
            var responce = new T();
            responce.Initialize(session);
            return responce;
        }

        void Initialize(VWResponseModel.RetriveSession session)
        {
            SessionResult = session;
        }

    }

    class VivaWalletApiTransactionResponce : VivaWalletApiResponce, IBaseTransaction
    {
        #region IBaseTransaction
        /// <summary>
        /// Merchant details are not taken from the session; seven empty strings are passed instead.
        /// </summary>
        public IMerchant Merchant => new MerchantStringResult("", "", "", "", "", "", "");

        /// <summary>
        /// Session fields typed object are turned into text with ToString, so they must be non-null
        /// when read.
        /// </summary>
        public string CardNumber => SessionResult.primaryAccountNumberMasked.ToString();

        public string CardInterfaceText => throw new NotSupportedException();

        public string SignatureNeedText => throw new NotSupportedException();

        public string PaymentSystem => SessionResult.applicationLabel.ToString();

        public string CardHolderName => "";

        /// <summary>
        /// Parses the order code text as a 32-bit integer and throws if it is not a number in that
        /// range.
        /// </summary>
        public int TransactionNumber => Convert.ToInt32(SessionResult.orderCode);

        /// <summary>
        /// The value goes through ToString first, so Convert.ToDateTime parses the date text with
        /// the current culture.
        /// </summary>
        public DateTime TransactionDateTime => Convert.ToDateTime(SessionResult.transactionDateTime.ToString());

        /// <summary>
        /// The session amount is in hundredths, so 1250 becomes 12.50. Dividing by 100m keeps the
        /// result decimal and avoids integer division.
        /// </summary>
        public decimal Amount => Convert.ToInt32(SessionResult.amount) / 100m;

        public decimal CashBack => decimal.Zero;

        public string TerminalIdentification => SessionResult.tid;

        public string TransactionTypeName => "";

        public string ReferenceNumber => SessionResult.retrievalReferenceNumber.ToString();

        public string AutorizationCode => SessionResult.authorizationId.ToString();

        public Enums.CommunicationResult Result => throw new NotSupportedException();

        /// <summary>
        /// These flags are constants and do not depend on the session's success field.
        /// </summary>
        public bool IsFiscalReceiptRequired => true;

        public bool IsReceiptRequired => true;

        public bool CanBeVoided => true;

        public bool IsSucceed => true;

        #endregion
    }

    public class VWRequestModel
    {
        public class Sale
        {
            public string sessionId { get; set; }
            public string terminalId { get; set; }
            public string cashRegisterId { get; set; }
            public int amount { get; set; }
            public string currencyCode { get; set; }
            public string merchantReference { get; set; }
            public string customerTrns { get; set; }
            public bool preauth { get; set; }
            public int maxInstalments { get; set; }
            public int tipAmount { get; set; }
        }
    }

    public class VWResponseModel
    {
        public class RetriveSessionDeteail
        {
            public string detail { get; set; }
        }

        public class RetriveSession
        {
            public string sessionId { get; set; }
            public string terminalId { get; set; }
            public string cashRegisterId { get; set; }
            public int amount { get; set; }
            public string currencyCode { get; set; }
            public string merchantReference { get; set; }
            public string customerTrns { get; set; }
            public int tipAmount { get; set; }
            public bool success { get; set; }
            public int eventId { get; set; }
            /// <summary>
            /// Several fields are typed object, so the wrapper above converts them with ToString or
            /// Convert before use.
            /// </summary>
            public object authorizationId { get; set; }
            public object transactionId { get; set; }
            public object transactionTypeId { get; set; }
            public object retrievalReferenceNumber { get; set; }
            public string panEntryMode { get; set; }
            public object applicationLabel { get; set; }
            public object primaryAccountNumberMasked { get; set; }
            public object transactionDateTime { get; set; }
            public bool abortOperation { get; set; }
            public object abortAckTime { get; set; }
            public bool abortSuccess { get; set; }
            public object loyaltyInfo { get; set; }
            public object verificationMethod { get; set; }
            public string tid { get; set; }
            public string shortOrderCode { get; set; }
            public int installments { get; set; }
            public string message { get; set; }
            public bool preauth { get; set; }
            public int referenceNumber { get; set; }
            public string orderCode { get; set; }
        }

        public class Token
        {
            public string access_token { get; set; }
            public int expires_in { get; set; }
            public string token_type { get; set; }
            public string scope { get; set; }
        }
    }
}
