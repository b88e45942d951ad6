/*
 * Enums for the Ingenico pin pad: device states, settlement and transaction outcomes, TMS tag
 * codes and transaction types. Only TAG_ECR_PED_STATE_enum is public; the other four are internal
 * to the assembly. TAG_ECR_PED_STATE_enum and TMS_Tags_Enum give explicit values. The other three
 * number their members from 0 in declaration order, so inserting or reordering a member changes
 * every later value.
 */
using System;
using Common.Helpers;

namespace PinPadService.Enums.Ingenico
{
    #region TAG_ECR_PED_STATE_enum

    [MixedFlag(1)]

    public enum TAG_ECR_PED_STATE_enum
    {

        /// <summary>
        /// Values run from 0 to 33 without gaps. A raw number outside that range still casts to
        /// this enum without an error, but it gives an unnamed value.
        /// </summary>
        StateisUNKNOWN = 0,
        StateisIDLE = 1,
        StateisBUSY = 2,
        StateisCARDINSERT = 3,
        StateisPINENTRYFIRSTATTEMPT = 4,
        StateisPINENTRYSECONDATTEMPT = 5,
        StateisPINENTRYTHIRDATTEMPT = 6,
        StateisPINENTRYFAILED = 7,
        StateisGRATUITYENTRY = 8,
        StateisAUTHORIZING = 9,
        StateisCOMPLETION = 10,
        StateisCANCELLED = 11,
        StateisAMOUNTCONFIRMATION = 12,
        StateisSENDING = 13,
        StateisRECEIVING = 14,
        StateisUNSPECIFIEDINPUT = 15,
        StateisPROCESSING = 16,
        StateisCARDREMOVAL = 17,
        StateisPRINTINGMERCHANTCOPY = 18,
        StateisPRINTINGCUSTOMERCOPY = 19,
        StateisNoMorePaper = 20,
        StateisLoyaltyOptionSelection = 21,
        StateisPhoneEntry = 22,
        StateisPromoCodeEntry = 23,
        StateisLoyaltyMemberSelection = 24,
        StateisRewardOffer = 25,
        Stateisexistingaccount = 26,
        StateisInvalidAccount = 27,
        StateisLinkCardPayment = 28,
        StateisAddCardPayment = 29,
        StateisCashbackEntry = 30,
        StateisCommercialCodeEntry = 31,
        StateisWaitingCard = 32,
        StateisWaitingDCCAcceptance = 33,


    }
    #endregion
    #region TAG_EFT_SETTLEMENT_STATUS_ENUM

    [MixedFlag(1)]
    internal enum TAG_EFT_SETTLEMENT_STATUS_ENUM
    {
        /// <summary>
        /// The values are implicit, so Authorized is 0 and Notransaction is 4.
        /// </summary>
        Authorized,
        Notauthorized,
        Unabletoconnect,
        Cancelled,
        Notransaction 

    }
    #endregion
    #region TAG_EFT_TRANSACTION_STATUS_ENUM
    [MixedFlag(1)]
    internal enum TAG_EFT_TRANSACTION_STATUS_ENUM
    {
        /// <summary>
        /// The values are implicit, so TransactionComplete is 0 and Incomplete, the last of sixteen
        /// members, is 15.
        /// </summary>
        TransactionComplete,

        Notauthorised,

        Notprocessed,

        Unabletoauthorise,

        Unabletoprocess,

        Unabletoconnect,

        Voidpowerfail,

        Cancelled,

        InvalidPassword,

        Amountexceed,

        Connectionfailure,

        Timeoutreached,

        Invoicenotfound,

        CashBackexceed,

        CashBacknotallowed,

        Incomplete,
    }




    #endregion
    internal enum TMS_Tags_Enum
    {
        /// <summary>
        /// The codes are consecutive from 0x10000, so TAG_TMS_COMMISSION, the eleventh member, is
        /// 0x1000A.
        /// </summary>
        TAG_TMS_CEILING_LIMIT = 0x10000,
        TAG_TMS_CASH_CEILING_LIMIT = 0x10001,
        TAG_TMS_ACQUIRER_MERCHANT_ID = 0x10002,
        TAG_TMS_MERCHANT_NAME = 0x10003,
        TAG_TMS_MERCHANT_ADDRESS1 = 0x10004,
        TAG_TMS_MERCHANT_ADDRESS2 = 0x10005,
        TAG_TMS_MERCHANT_ADDRESS3 = 0x10006,
        TAG_TMS_MERCHANT_ADDRESS4 = 0x10007,
        TAG_TMS_TERMINAL_ID = 0x10008,
        TAG_TMS_ACQUIRER_NAME = 0x10009,
        TAG_TMS_COMMISSION = 0x1000A
    }
    internal enum TransactionTypeEnum
    {
        /// <summary>
        /// The values are implicit, so Sale is 0 and LastAPMRefundStatus, the twenty-first member,
        /// is 20.
        /// </summary>
        Sale,
        Refund,
        Void,
        Duplicata,
        ashAdvance,
        PWCB,
        PreAuth,
        Completion,
        VerifyAccount,
        ReversalNote1,
        Force,
        MotoSale,
        MotoRefund,
        PreAuthReversalNote1,
        Cancel,
        PreAuthIncrement,
        TokenisationNote1,
        NoShow,
        DelayedChargeNote1,
        LastAPMSaleStatus,
        LastAPMRefundStatus
    }

}
