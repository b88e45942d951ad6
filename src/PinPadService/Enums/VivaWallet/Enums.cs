/*
 * Enums for the Viva Wallet integration: message types for the pin pad protocol, API operations
 * whose Description holds a host and path, the fields of request and response messages, and
 * response codes with their texts. Every enum here numbers its members implicitly from 0, so a
 * member's value is its position. Reordering members changes every later value.
 */
using System.ComponentModel;

namespace PinPadService.Enums.VivaWallet
{
    #region для отправки запросов

    #region константы обмена по VWalletPinPadCommandEnum
    /// <summary>
    /// Values run from 0 to 13 in declaration order. Each request sits directly before its
    /// response, for example txSaleRequest is 1 and txSaleResponse is 2, while txAbort has no
    /// response member.
    /// </summary>
    public enum VWalletPinPadCommandEnum
    {
        txReady,
        txSaleRequest,
        txSaleResponse,
        txCancelRequest,
        txCancelResponse,
        txPreauthRequest,
        txPreauthResponse,
        txAbort,
        getLastReceiptRequest,
        getLastReceiptResponse,
        setPrintingSettingsRequest,
        setPrintingSettingsResponse,
        batchManagementRequest,
        batchManagementResponse
    }

    /// <summary>
    /// SearchPOSDevices and RefundTransaction have no Description. RetrieveSessionById and
    /// AbortSession have the same one, so the Description string alone cannot tell those two apart.
    /// </summary>
    public enum VWalletAPIPinPadCommandEnum
    {
        [Description("accounts.vivapayments.com/connect/token")]
        BearerToken,

        SearchPOSDevices,

        [Description("api.vivapayments.com/ecr/v1/transactions:sale")]
        InitiateSalesRequest,

        RefundTransaction,

        [Description("api.vivapayments.com/ecr/v1/sessions/")]
        RetrieveSessionById,

        [Description("api.vivapayments.com/ecr/v1/sessions/")]
        AbortSession
    }
    #endregion
    #region константы запросов VWalletFieldReqEnum
    public enum VWalletFieldReqEnum
    {
        msgLength,
        sessionId,
        msgType,
        msgCode,
        uniqueTxnId,
        amount,
        msgOpt,
        seqTxnNum,
        Reserved
    }
    #endregion
    #region константы ответов VWalletFieldResEnum
    /// <summary>
    /// Some names differ only in letter case, and each is a separate member with its own value. For
    /// example, MerchantReceiptPAN is 25 while merchantReceiptPAN is 43.
    /// </summary>
    public enum VWalletFieldResEnum
    {
        msgLength,
        seqTxnId,
        msgType,
        msgCode,
        seqTxnNum,
        msgTypeResp,
        msgCodeResp,
        respCodeResp,
        respMessageResp,
        cardTypeResp,
        accNumberResp,
        refNumResp,
        authCodeResp,
        batchNumResp,
        amountResp,
        msgOptResp,
        tipAmountResp,
        foreignAmountResp,
        foreignCurrencyCode,
        exchangeRageInclMarkupResp,
        dccMarkcupPercentage,
        dccExchangeDateOfRateResp,
        eftTidResp,
        orderCode,
        shortOrderCode,
        MerchantReceiptPAN,
        CardholderReceiptPAN,
        CardholderReceiptText,
        TransactionReceiptAcquirerZone,
        CardholderName,
        CardExpirationDate,
        CardholderNameExpirationDateFlags,
        transactionId,
        transactionDate,
        transactionType,
        respCode,
        rrn,
        accountNumber,
        aid,
        vatNumber,
        address,
        businessDescription,
        printLogoOnMerchantReceipt,
        merchantReceiptPAN,
        cardholderReceiptPAN,
        transactionReceiptAcquirerZone,
        cardholderReceiptText,
        merchantReceiptText,
        cardholderName,
        cardExpirationDate,
        cardholderNameExpirationDateFlags,
        needsSignature,
        addQRCode,
        currency,
        errorText,
        applicationVersion,
        oldBalance,
        newBalance,
        entryMode,
        printVatOnMerchantReceipt,
        isReprint,
        defaulted
    }
    #endregion

    #endregion
    #region коды ответа respCodeResp
    /// <summary>
    /// Each member name is a code with a leading underscore, because a C# identifier cannot start
    /// with a digit. The numeric value is the member's position, not the code, so _51 is 1 and _IP
    /// is 15.
    /// </summary>
    public enum VWalletrespCodeRespEnum
    {
        [Description("Done")]
        _00,

        [Description("Declined By Host")]
        _51,

        [Description("Unsupported Card")]
        _UD,

        [Description("User pressed cancel or the user failed to present card in due time")]
        _UC,

        /// <summary>
        /// Some Descriptions, like this one, hold a tab character between two phrases.
        /// </summary>
        [Description("Lost Carrier (Communication Error)\tNo network")]
        _LC,

        [Description("Time Out (Communication Error)")]
        _TO,

        [Description("Communication Error (Other)\tNo connectivity")]
        _CE,

        [Description("Communication Error (Other)\tRequest failed")]
        _ND,

        [Description("Host Not Available, unreachable")]
        _NA,

        [Description("Invalid MAC received from host")]
        _IM,

        [Description("Error – Wrong Transaction\t")]
        _UN,

        [Description("Expired Card\t")]
        _EC,

        [Description("Transaction approved. EMV fail. Autoreversal Transaction approved but automatically canceled")]
        _XC,

        [Description("An error occurred while reading the card.")]
        _RC,

        [Description("Error after void request No transactions found")]
        _NO,

        [Description("Invalid Parameters\tA parameter in request is wrong")]
        _IP
    }
    #endregion
}
