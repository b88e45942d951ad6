/*
 * Flat, settable record of Inpas exchange fields with no behaviour. Numeric codes, modes, timeouts
 * and statuses are ints that default to 0, while amounts, dates, card data, keys and file names
 * are strings that default to null. No parsing or validation happens here.
 */
namespace PinPadService.Models.Inpas
{
    internal class InpasSAPName
    {
        public int CardEntryMode { get; set; }
        public int TrxID { get; set; }
        public int TerminalTrxID { get; set; }
        public int OperationCode { get; set; }
        public int Status { get; set; }
        public int HostTrxID { get; set; }
        public int CommandMode { get; set; }
        public int CommandMode2 { get; set; }
        public int CommandResult { get; set; }
        public int OrigOperation { get; set; }
        public int ProcessingFlag { get; set; }
        public int AdminCardEntryMode { get; set; }
        public int PINCodingMode { get; set; }
        public int CardWaitTimeout { get; set; }
        public int RecipientAddress { get; set; }
        /// <summary>
        /// Amounts and totals are kept as raw strings, so any numeric or currency format is up to
        /// the code that reads or writes them.
        /// </summary>
        public string Amount { get; set; }
        public string AdditionalAmount { get; set; }
        public string CurrencyCode { get; set; }
        public string DateTimeHost { get; set; }
        public string PAN { get; set; }
        public string CardExpiryDate { get; set; }
        public string TRACK2 { get; set; }
        public string AuthorizationCode { get; set; }
        public string ReferenceNumber { get; set; }
        public string ResponseCodeHost { get; set; }
        public string PinBlock { get; set; }
        public string TextResponse { get; set; }
        public string TerminalDateTime { get; set; }
        public string TerminalID { get; set; }
        public string MerchantID { get; set; }
        public string MAC { get; set; }
        public string CashierRequest { get; set; }
        public string CashierResponse { get; set; }
        public string CommodityCode { get; set; }
        public string PaymentDetails { get; set; }
        public string ProviderCode { get; set; }
        public string Acquirer { get; set; }
        public string WorkKey { get; set; }
        /// <summary>
        /// Debit, credit and void totals come in amount/count pairs, all as strings.
        /// </summary>
        public string DebitAmount { get; set; }
        public string DebitCount { get; set; }
        public string CreditAmount { get; set; }
        public string CreditCount { get; set; }
        public string VoidDebitAmount { get; set; }
        public string VoidDebitCount { get; set; }
        public string VoidCreditAmount { get; set; }
        public string VoidCreditCount { get; set; }
        public string PinKey { get; set; }
        /// <summary>
        /// The Admin-prefixed fields mirror the card fields above for a second card entry.
        /// </summary>
        public string AdminTrack2 { get; set; }
        public string AdminPinBlock { get; set; }
        public string AdminPAN { get; set; }
        public string AdminCardExpiryDate { get; set; }
        public string FileData { get; set; }
        public string AccountType { get; set; }
        public string AdditionalData { get; set; }
        public string ReceiptData { get; set; }
        public string DeviceSerNumber { get; set; }
        public string MessageED { get; set; }
        public string ModelNo { get; set; }
        public string AmountFee { get; set; }
        public string TerminalOutID { get; set; }
        public string ResultFile { get; set; }
        public string ReportFile { get; set; }
        public string FileName { get; set; }
        public string CVV2 { get; set; }
        /// <summary>
        /// These status ints are separate from Status and CommandResult above and are filled
        /// independently.
        /// </summary>
        public int TermResponseStatus { get; set; }
        public int TransactionStatus { get; set; }
        public int SlipNumber { get; set; }

    }
}
