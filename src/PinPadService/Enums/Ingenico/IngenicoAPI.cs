using System;

namespace PinPadService.Enums.Ingenico
{
    /// <summary>
    /// PED commands for communicate with the PIN-PAD
    /// </summary>
    internal enum IngenicoPinPadCommanEnum
    {
        /// <summary>
        /// Local command numbers 0 to 4, not message type codes. TransactionStart is 1 while
        /// DoTransactionRequest is 0x0200, so the two enums cannot be cast into each other.
        /// </summary>
        GetPEDState = 0,
        TransactionStart,
        GetLastTransactionData,
        PrintLastTxnData,
        /// <summary>
        /// Last implicit member, with value 4. Appending keeps the earlier numbers, but inserting
        /// shifts them.
        /// </summary>
        DoSettlement
    }

    /// <summary>
    /// It represents the different TLV Tags that are available
    /// in the Ingenico POS library
    /// </summary>
    internal enum IngenicoTagResponseEnum
    {
        /// <summary>
        /// The upper 16 bits group the tags: 0x0001 for TMS, 0x0002 for EFT and 0x0009 for GLA
        /// loyalty. The lower 16 bits number a tag inside its group, so 0x0002000E is EFT tag 14.
        /// Members are not sorted, so find a tag by value, not by position.
        /// </summary>
        TAG_EFT_MESSAGE_NUMBER = 0x00020000,//T_INT,   It represents the message number specific to the interface used.
        TAG_EFT_TRANSACTION_STATUS = 0x0002000E,//T_INT,   It represents the transaction status (approved, declined by the terminal, declined by the acquirer or error) This tag is available in Classic Integration version 4 and above.
        TAG_EFT_ENTRY_METHOD = 0x0002000F,//T_INT,   It represents the method used to obtain the card data.
        /// <summary>
        /// TMS group, index 2. TMS tags are interleaved with EFT tags in this enum.
        /// </summary>
        TAG_TMS_ACQUIRER_MERCHANT_ID = 0x00010002,//T_STRING,    It represents the acquirer merchant ID.
        TAG_EFT_TXN_DATE_TIME = 0x00020010,//T_DATETIME,  It represents the transaction’s date and time.
        TAG_EFT_CARD_SCHEME_NAME = 0x00020011, //   T_STRING    It represents the card scheme name (VISA, MASTERCARD, ETC)
        TAG_EFT_PAN = 0x00020012,//T_STRING    It represents the card’s number.
        TAG_EFT_START_DATE = 0x00020013,//T_CARD_DATE    It represents the card’s start date.
        TAG_EFT_EXPIRY_DATE = 0x00020014,//T_CARD_DATE    It represents the card’s expiry date.
        TAG_EFT_AUTHORISATION_CODE = 0x00020015,//T_STRING    It represents the acquirer provided authorization code.
        TAG_EFT_ACQUIRER_RESPONSE_CODE = 0x00020016,//T_ACQUIRER_RESPONSE_CODE    It represents the transaction response code from the acquirer host.
        TAG_TMS_MERCHANT_NAME = 0x00010003,//T_STRING    It represents the merchant’s name.
        TAG_TMS_MERCHANT_ADDRESS1 = 0x00010004,//T_STRING    It represents the first line of the merchant’s address.
        TAG_TMS_MERCHANT_ADDRESS2 = 0x00010005,//T_STRING    It represents the second line of the merchant’s address.
        TAG_TMS_MERCHANT_ADDRESS3 = 0x00010006,//T_STRING    It represents the third line of the merchant’s address.
        TAG_TMS_MERCHANT_ADDRESS4 = 0x00010007,//T_STRING    It represents the fourth line of the merchant’s address.
        /// <summary>
        /// Currency code and exponent come in pairs: 0x17 and 0x18 for the transaction, 0x19 and
        /// 0x1A for the card. With an exponent of 2, an amount of 1250 means 12.50.
        /// </summary>
        TAG_EFT_TXN_CURRENCY_CODE = 0x00020017,//T_MONEY    It represents the transaction’s currency code.
        TAG_EFT_TXN_CURRENY_EXP = 0x00020018,//T_MONEY    It represents the transaction’s currency exponent.
        TAG_EFT_CARD_CURRENCY_CODE = 0x00020019,//T_MONEY    It represents the terminal’s currency code.
        TAG_EFT_CARD_CURRENCY_EXP = 0x0002001A, //  T_MONEY    It represents the terminal’s currency exponent.
        TAG_EFT_TOTAL_AMOUNT = 0x0002001B,//T_MONEY    It represents the total amount for the transaction.
        TAG_EFT_ADDITIONAL_AMOUNT = 0x0002001C,//T_MONEY    It represents the additional amount for the transaction e.g. Cashout amount.
        TAG_EFT_EMV_CARD_EXP_DATE = 0x0002001D,//T_STRING    It present the date when the debit and credit applications will expire.
        TAG_EFT_APP_EFFECTIVE_DATE = 0x0002001E, //  T_STRING    It present the date the debit and credit application will or have become effective.
        TAG_EFT_AID = 0x0002001F,//T_STRING    It represents the application identifier pulled from the card.
        TAG_EFT_APP_PREFERRED_NAME = 0x00020020,//T_STRING    It represents the preferred name of the debit or credit application on the card.
        TAG_EFT_APP_LABEL = 0x00020021,//T_STRING    It is the debit or credit application label on the card.
        /// <summary>
        /// In the TMS group at index 8, although it is declared among EFT tags.
        /// </summary>
        TAG_TMS_TERMINAL_ID = 0x00010008,//T_STRING    It is the unique identifier assigned to the terminal from the acquirer.
        TAG_EFT_EMV_TXN_TYPE = 0x00020022,//T_STRING    It is the transaction type requested by the terminal as defined by
//the EMV specifications. Note: it does not represent VISA
//Debit, VISA Credit, or MasterCard “Cr/Db” Selection; that information is available in tags 0x0002001E and 0x0002001F.
        TAG_EFT_APP_CRYPTOGRAM = 0x00020023,//T_STRING    It is the application cryptogram generated from the card.
        TAG_EFT_RRN = 0x00020024,//T_STRING    It is the Retrieval Reference Number, also known as Merchant’s
//Voucher Number (MVN).
        TAG_EFT_INVOICE_NUMBER = 0x0002000A,//T_INT This tag provide the invoice number use for the transaction. Check the specific Host Specification for the format and length
        /// <summary>
        /// Six digits, so batch numbers run up to 999999.
        /// </summary>
        TAG_EFT_BATCH_NUMBER = 0x00020025,//T_NUMERIC(6)    It is the current batch number.
        TAG_TMS_ACQUIRER_NAME = 0x00010009,//T_STRING   It is the acquirer name.         
        TAG_EFT_CUSTOM_LINE1 = 0x00020026,//T_STRING   It is the first line of a custom message from the acquirer.
        TAG_EFT_CUSTOM_LINE2 = 0x00020027,//T_STRING   It is the second line of a custom message from the acquirer.
        TAG_EFT_CUSTOM_LINE3 = 0x00020028,//T_STRING   It is the third line of a custom message from the acquirer.
        TAG_EFT_CUSTOM_LINE4 = 0x00020029,//T_STRING   It is the fourth line of a custom message from the acquirer.
        /// <summary>
        /// The tags sent only after the DCC quotation are 0x0002002B, 0x0002002C and 0x0002002D,
        /// plus 0x0002002E (TAG_EFT_FX_MARK_UP), which is declared further down.
        /// </summary>
        TAG_EFT_IS_DCC_TXN = 0x0002002A,//INT    This tag should be sent to the Payment Interface if the transaction is DCC or not. During a DCC transaction a Quotation will provided by the Host with instruction to propose the DCC option to the customer. In LIGHT QUOTATION mode the Payment Interface will not display the QUOTATION screen to the customer so there is no need to send this tag      - 0: non DCC transaction   - 1: DCC transaction
        TAG_EFT_DCC_AMOUNT = 0x0002002B,//TAMOUNT    This tag represents the transaction amount in the DCC currency          Tag shall be sent only after receiving the DCC quotation details
        TAG_EFT_CONVERSION_RATE = 0x0002002C,//T_STRING    Percentage of conversion of txn currency to DCC card currency       Tag shall be sent only after receiving the DCC quotation details
        TAG_EFT_FX_EXPONENT_APPLIED = 0x0002002D,//T_STRING    Applied FX exponent          Tag shall be sent only after receiving the DCC quotation details
        /// <summary>
        /// TMS tags 0x0001000A to 0x0001000D continue the TMS numbering after TAG_TMS_ACQUIRER_NAME
        /// (0x00010009).
        /// </summary>
        TAG_TMS_COMMISSION = 0x0001000A,//T_STRING    Terminal’s supplied Commission which will be printed on the receipt
        TAG_TMS_TERMINAL_COUNTRY_CODE = 0x0001000B,//T_INT    Indicates the terminal’s country code
        TAG_TMS_TERMINAL_CURRENCY_CODE = 0x0001000C,//T_INT    Indicates the terminal’s currency code
        TAG_TMS_TERMINAL_CURRENCY_EXPONENT = 0x0001000D,//T_INT    Indicates the terminal’s currency exponent
        TAG_EFT_FX_MARK_UP = 0x0002002E,//T_STRING    Mark up defined from the acquirer           Tag shall be sent only after receiving the DCC quotation details
        TAG_EFT_PAN_SEQUENCE_NUMBER = 0x0002002F,//T_NUMERIC(3)    Card sequence number e.g. 000,001,… 009,etc.
        TAG_EFT_CASHIER_ID = 0x0002000B,//T_STRING BD,CA This tag provides the cashier ID           Check the specific Host Specification for the format and length
        TAG_EFT_TABLE_ID = 0x0002005A,//T_STRING BD,CA This tag provides the cashier’s table
        TAG_EFT_CARDHOLDER_NAME = 0x00020030,//T_STRING Cardholder’s name embossed on the card         Length shall be included. If length is 0 or tag is key missed the Cardholder’s name shall not be displayed
        TAG_EFT_AVAILABLE_BALANCE = 0x00020031,//T_NUMERIC Available balance on the card Length shall be included. If length is 0 or tag is missed the Available balance shall not be displayed
        /// <summary>
        /// There is one tag per supported application, so a message may hold this tag several
        /// times. Storing tags in a dictionary keyed by tag would keep only one of them.
        /// </summary>
        TAG_EFT_APPLICATION_ID = 0x00020035,//A TAG with ID=T_EFT_APPLICATION_ID for each payment application supported, tag value shall contain the AID of each supported payment application       Applications will be displayed in the infokey - to use when card is scheduled with muldebit This tag should be included also when manual entry or fall down raised: the tag shall contain at least one AID from the list of the Transaction Profile AID list      Please refert to paragraph 2.3.1.37 for more information
        TAG_EFT_PRE_AUTH_REFERENCE_NUMBER = 0x0002000D,//T_STRING V3.6.11 Contains the Merchant Reference or the Auth Num to retrieve original preauth          This tag is mandatory when Voice Referral Indicator is 1
        TAG_EFT_HOST_TEXT = 0x00020034,//T_STRING             Text to be displayed on PIN PAD before entering the card
        TAG_EFT_IS_TAX_FREE_REQUIRED = 0x00020032,//T_INT    Indication whether the acquirer provides the tax free service or not.       0: Application ready 1: Tax free transaction required
        TAG_EFT_IS_EXCH_RATE_UPDATE_REQUIRED = 0x00020033,//T_INT    Update exchange rate requirement      0: normal behaviour      1: Exchange rate update
        TAG_EFT_COMMERCIAL_CODE_DATA = 0x0002005C,//For the handling of commercial code T_STRING         Available only at Host interface   Define the business data of the purchase. Default value = “E”  E= Purchase from holder 3= Card acceptor order 4= Recurrent payment 6= Invoicing 8= Mail and Telephone  orders J= Cash handling
        TAG_EFT_CARD_RESPONSE_VALUE = 0x0002007C,//T_STRING            TSI+TVR bytes
        TAG_EFT_DONATION_AMOUNT = 0x0002005D,//T_STRING            The total amount donated requested by the cardholder (Purchase + Donation).        Available only at Host interface
        TAG_EFT_AVS_RESPONSE = 0x00020052,//T_CHAR              AVS results info
        TAG_PARTIAL_AMOUNT = 0x00020061,//T_STRING           length<= 13
        TAG_EFT_SPANISH_OP_NB = 0x00020063,//T_INT               Spanish operational number
        TAG_EFT_IS_SIG_REQ = 0x00020087,//T_INT               0 NO   1 YES
        TAG_EFT_MEAL_VOUCHER_STATUS = 0x00020088,//T_INT               Output   31 = no added value.Electronic seal is   not computed     19 = added value ON    18  = added value OFF
        TAG_EFT_BLIK_CODE = 0x0002008A,//T_NUMERIC               by default length 6 It represents the code to be used  by the customer for a BLIK transaction generated by IPAS
        TAG_EFT_BLIK_REF_CODE = 0x0002008B,//T_STRING               by default length 60 It represents the code to be  used by the cashier for BLIK refund generated by IPAS
        TAG_EFT_TOKENISATION_STATUS = 0x00020093,//T_NUMERIC       This tag indicates whether the card has been tokenised or not        0 - not tokenised      1 - tokenised
// Available only at Host interface

        TAG_EFT_RESP_TOKEN_VALUE = 0x00020094,//T_STRING           This tag provides the token value of the tokenised card
        TAG_EFT_RESP_TOKEN_EXPIRY_DATE = 0x00020095,//T_DATE               This tag provides the expiry date of the token value
        TAG_EFT_RESP_CURRENT_TOKEN_TYPE = 0x00020096,//T_NUMERIC       This tag provides current token type:        Device bound token (0, for VISA) or Set once (1, for MasterCard)
        TAG_EFT_RESP_CARD_BRAND = 0x00020097,//T_NUMERIC       This tag provides the type of card associated with the /// token value. (e.g:0 = Visa, 1 = MasterCard – See check specific host  specification for more details)
        TAG_EFT_TOKEN_LAST_FOUR_DIGITS = 0x00020098,//T_NUMERIC       This tag provides the masked-pan captured from the card.
        TAG_EFT_TOKEN_PAR = 0x00020099,//T_STRING           This tag provides the PAR value associated with the Token
        TAG_EFT_CARD_SCHEME_DATA_RESP = 0x0002009A,//T_STRING           Available only at Host interface  Response of Specific Merchant Initiated Transaction
        TAG_EFT_MARKUP_TEXT_INDICATOR = 0x0002009C,//T_NUMERIC
        TAG_EFT_APM_TXN_ID = 0x0002009E,//T_NUMERIC           Returned identifier of the transaction       (0 length if not returned)        Available only at Host interface
        TAG_EFT_APM_MERCHANT_TXN_ID = 0x0002009F,//T_NUMERIC           Returned merchant identifier of the  transaction        Available only at Host interface
        TAG_EFT_APM_SHORT_CODE = 0x000200A0,//T_STRING            Short code        Available only at Host interface
        TAG_EFT_APM_TXN_STATUS = 0x000200A1,//T_NUMERIC           Returns the status of the transaction       Available only at Host interface      See possible values in specific host specification   authorized or waiting for authorization
        TAG_EFT_IS_FANFARE_TXN = 0x00020064,//T_INT               Indicates a Fanfare txn      0 Not a Fanfare Txn    1 Fanfare Txn
        // LOYALTY
        TAG_GLA_LOY_INFO_AVAILABLE = 0x0009002D,//O yes T_INT        Y        Loyalty info from host available                       0/1/2
        /// <summary>
        /// The GLA tags are declared out of numeric order, from 0x0009002D down to 0x00090006 and
        /// back up to 0x0009002E.
        /// </summary>
        TAG_GLA_TRANS_ID = 0x00090006,//O no T_INT        Y        Unique Transaction ID
        TAG_GLA_APPROV_CODE = 0x00090007,//O no T_STRING        N        Approval Code
        /// <summary>
        /// The upper bound 999999999 is below int.MaxValue (2147483647), so the whole range fits in
        /// an int once parsed.
        /// </summary>
        TAG_GLA_LOY_DISCOUNT_AMOUNT = 0x0009000E,//O yes T_STRING        N        0, 1 to 999999999
        TAG_TMS_FAN_INFO_WEB_URL = 0x00010047,//O no T_STRING        N
        TAG_GLA_LOY_PROGRAM_NAME = 0x0009000F,//O no T_STRING        Y        Name of the loyalty program the participant is made aware of.
        TAG_TMS_FAN_ID_POS = 0x00010048,//O no T_INT        Y        POS ID for Fanfare/Aloha
        TAG_GLA_LOY_ACCESS_CODE = 0x00090010,//O yes T_STRING        Y        Barcode/Code entered on keypad
        TAG_GLA_LOY_PROCESS_MEMBER_TYPE = 0x0009002E,//O yes T_INT        Y        0 = Unknown Member Type   1 = Retained Member   2 = Soft Member   3 = Hard Member
        /// <summary>
        /// A count followed by repeated groups. With a count of 2, tags 0x00090016, 0x00090017 and
        /// 0x00090018 each appear twice, so each group must be read in order rather than looked up
        /// once.
        /// </summary>
        TAG_GLA_BALANCE_COUNT = 0x00090015,//O no T_INT        Y        Number of balance tags following.
        TAG_GLA_BALANCE_VALUE_CODE = 0x00090016,//O no T_STRING        Y        Balance Value: Can also be a Value Type e.g. “Points”, “Dollars”.
        TAG_GLA_BALANCE_AMOUNT = 0x00090017,//O no T_INT        Y        Amount of Balance
        TAG_GLA_BALANCE_DIFF = 0x00090018,//O no T_INT        Y        Amount of balance used or gained/earned during transaction
        /// <summary>
        /// Same pattern: the count gives how many pairs of 0x0009001A and 0x0009001B follow.
        /// </summary>
        TAG_GLA_LOY_PROMO_CODE_ASSIGN_COUNT = 0x00090019,//O no T_INT        Y        Number of promo code groups following.
        TAG_GLA_LOY_PROMO_CODE_ASSIGN_CODE = 0x0009001A,//O no T_STRING        Y        Code assigned.
        TAG_GLA_LOY_PROMO_CODE_ASSIGN_DESCR = 0x0009001B,//O no T_STRING        Y        Custom description of the code.
        /// <summary>
        /// From here the tags are in the EFT group (0x0002...) again, though declared after the
        /// loyalty block. 0x00010047 and 0x00010048 above are TMS tags.
        /// </summary>
        TAG_EFT_SETTLEMENT_STATUS = 0x0002003B,//O no T_INT        Y        1/2
        TAG_EFT_SETTLE_DATE_TIME = 0x0002003C,//O yes T_DATETIME        N        Settle date (Same as transaction’s date and time)
        TAG_EFT_REC_TXN_DATA_RECORD_NUM = 0x00020050,//O no T_INT        Y        Record number of transaction to retrieve. This is obtained from TLV 0x224F in the Transaction Completion Data.
        /// <summary>
        /// Two digits, so shift numbers run up to 99.
        /// </summary>
        TAG_EFT_TXN_SHIFT_NUM = 0x00020053,//This tag contains the value of the current shift number Allowed length: 2
        TAG_EFT_TRANSACTION_TYPE = 0x00020009,//This tag contains the IPP_TYPE. T_INT
        TAG_EFT_BANK_TYPE = 0x00020054,//This tag contains the value of the merchant bank type
        /// <summary>
        /// Last member and has no trailing comma, so a tag added after it needs one.
        /// </summary>
        TAG_EFT_CARD_TYPE = 0x0002004D //This tag contains the value of the card type.
    }

    /// <summary>
    /// Message types supported by the Classic Integration mode 
    /// interface of the library
    /// </summary>
    public enum MessageTypeEnum
    {
        /// <summary>
        /// Codes pair up: the high byte names the use case, and the low byte is 0x00 for the
        /// request and 0x01 for its response, e.g. 0x0100 and 0x0101 (256 and 257). Paired names
        /// need not match, as with CheckSignatureRequest and SetSignatureStatusResponse. 0x00001A00
        /// is shared by AuthenticatePEDRequest, CheckApplicationEnablementRequest and
        /// GetTerminalStateRequest, and 0x00001A01 by two responses. ToString on such a value may
        /// return any of those names, and a switch cannot hold case labels for more than one of
        /// them.
        /// </summary>
        CheckEligibilityRequest = 0x00000100,//Request for the eligibility of the terminal, loads the EMV Config Files and downloads the parameters for any TMS.
        CheckEligibilityResponse = 0x00000101,
        DoTransactionRequest = 0x00000200, //Start a payment transaction.  	
        DoTransactionResponse = 0x00000201, //The payment transaction result.  	
        CheckSignatureRequest = 0x00000300, //Request for signature.  	
        SetSignatureStatusResponse = 0x00000301, //Response of the signature status.  	
        VoiceReferralRequest = 0x00000400, //Start an authorization and collect a voice referral authorisation code for a voice referral transaction.  	
        SetVoiceReferralAuthorisationResponse = 0x00000401, //Response to the voice referral authorisation code provided from the previous request.  	
        GetLastTransactionDataRequest = 0x00000500, //Fetch the previous transaction printing data.  	
        GetLastTransactionDataResponse = 0x00000501, //Pass the data to be printed for the last transaction.  	
        AdjustTipAmountRequest = 0x00000600, //Adjust the tip amount of the last transaction performed.  	
        AdjustTipAmountResponse = 0x00000601, //Response to the status of the amount adjustment.  	
        AutomaticSettlementRequest = 0x00000700, //Execute a settlement automatically.  	
        AutomaticSettlementResponse = 0x00000701, //Response to the status of the automatic settlement.  	
        /// <summary>
        /// Automatic and manual settlement use separate codes, 0x0700 and 0x0800.
        /// IngenicoPinPadCommanEnum.DoSettlement (4) is neither.
        /// </summary>
        DoSettlementRequest = 0x00000800, //Start manual settlement.  	
        DoSettlementResponse = 0x00000801, //Response to the status of the manual settlement.  	
        GetSettlementDataRequest = 0x00000900, //Prepares for printing of the settlement transaction.  	
        GetSettlementDataResponse = 0x00000901, //Pass the data to print for the settlement.  	
        /// <summary>
        /// Request and response use different verbs (Get and Set) but pair by value, 0x0A00 and
        /// 0x0A01.
        /// </summary>
        GetPartialAuthorizationDataRequest = 0x00000A00, //Fetch the available amount of the card for partial authorization.  	
        SetPartialAuthorizationStatusResponse = 0x00000A01, //Respond to the user’s acceptance of the available partial authorization.  	
        GetAVSRejectionDataRequest = 0x00000B00, //Fetch the data for AVS verification. (returns 0x0B01)  	
        SetAVSRejectionStatusResponse = 0x00000B01, //Indicate if the AVS is accepted or not.  	
        SetSuspectedFraudStatusRequest = 0x00000C00, //Set the status of the transaction to Suspected fraud.  	
        SetSuspectedFraudStatusResponse = 0x00000C01, //Response indicating if the status was successfully set.  	
        BatchAutoCloseRequest = 0x00000D00, //Request to enable or disable the Batch auto close.  	
        BatchAutoCloseResponse = 0x00000D01, //Response indicating if the request is successful.  	
        /// <summary>
        /// TAG_EFT_DCC_AMOUNT, TAG_EFT_CONVERSION_RATE, TAG_EFT_FX_EXPONENT_APPLIED and
        /// TAG_EFT_FX_MARK_UP are sent only after this quotation.
        /// </summary>
        GetDCCQuotationDataRequest = 0x00000E00, //Fetch the transaction data for the DCC quotation.  	
        GetDCCQuotationDataResponse = 0x00000E01, //DCC Quotation Data is provided along with the response.  	
        DoExchangeRateUpdateRequest = 0x00000F00, //Start an Update Exchange Rate transaction.  	
        DoExchangeRateUpdateResponse = 0x00000F01, //Provides the result of the exchange rate update.  	
        /*PENNIES*/
        GetPenniesConfigurationRequest = 0x00001000, //Gets the status of the   
        /// <summary>
        /// Pennies codes start at 0x1000, right after 0x0F01. The high byte keeps counting up.
        /// </summary>
        GetPenniesConfigurationResponse = 0x00001001, //Pennies function and the   
//characters to fill.
        SetPenniesDonationModeRequest = 0x00001100, //Request to enable or   
//disable support for donation.
        SetPenniesDonationModeResponse = 0x00001101, //Response of the   
//request.  
        /* 	
        TAX FREE REFUND TRANSACTION
        */
        DoTaxFreeRefundTransactionRequest = 0x00001200, //Start a tax free   
//refund transaction.  	
        DoTaxFreeRefundTransactionResponse = 0x00001201, //Provides the tax free   
//refund result.  
        /* 	
        MOBILE TOP UP REFILL
        */
        GetMobileTopUpConfigurationRequest = 0x00001300, //Get the information for   
//mobile top up.
        GetMobileTopUpConfigurationResponse = 0x00001301, //Provides the   
//information requested.  	
        DoMobileTopUpTransactionRequest = 0x00001400, //Start Mobile Top Up   
//transaction.
        DoMobileTopUpTransactionResponse = 0x00001401, //Provides the result of   
//Mobile Top Up transaction started.  	
        DoMobileTopUpSettlementRequest = 0x00001500, //Manual settlemnt for   
//Mobile Top Up.  	
        DoMobileTopUpSettlementResponse = 0x00001501, //Result of the manual   
//settlement for Mobile Top Up.  	
        MobileTopUpAutomaticSettlementRequest = 0x00001600, //Starts the automatic   
//settlement of the Mobile
//Top Up transaction.  	
        MobileTopUpAutomaticSettlementResponse = 0x00001601, //Result of the   
//automatic Mobile Top Up   
//settlement.  
        /* 	
        GIFT CARD USE CASE
        */
        DoGiftCardTransactionRequest = 0x00001700, //Start Gift Card   
//transaction.  	
        DoGiftCardTransactionResponse = 0x00001701, //Provides the result of   
//the Gift Card   
//transaction.  
        /* 	
        PRINTER USE CASE
        */
        PrintGiftCardSettlementReceiptRequest = 0x00001800, //Automatically print Gift   
//Card settlement receipt.  	
        PrintGiftCardSettlementReceiptResponse = 0x00001801, //Result of the Gift Card   
//settlement receipt.  	
        InitTransactionReceiptPrintRequest = 0x00001900, //Automatically print   
//receipt.  	
        InitTransactionReceiptPrintResponse = 0x00001901, //Result of the   
//automatic receipt   
//printing.  
        /* 	
        PED SICHERHEIT USE CASE
        */
        AuthenticatePEDRequest = 0x00001A00, //Retrieve the Pinpad   
//Status screen.  	
        /* 	
        PED SICHERHEIT USE CASE
        */
        AuthenticatePEDResponse = 0x00001A01, //Result of the Pinpad   
//Status screen.  	
        /* 	
        This message type has been retired in the Host Base Interface.   
//However, the interface still accepts it and simply returns the   
//same response type 0x1A01.
        */
        CheckApplicationEnablementRequest = 0x00001A00, //Returns the Application   
//status.  	
        /* 	
        This message type has been retired in the Host Base Interface.   
//However, the interface still accepts it and simply returns the   
//same response type 0x1A01.
        */
        CheckApplicationEnablementResponse = 0x00001A01, //Result of the   
//Application status.  	
        /* 	
        This message type has been added in the Classic Integration   
//Server.
        */
        GetTerminalStateRequest = 0x00001A00, //Gets   
//VWInterfaceTerminalState tag values.  
        GetPasswordRequest = 0x00002000, //Get the password from   
//the user.  	
        SetPasswordResponse = 0x00002001, //Result of getting the   
//password.  	
        PrintJobRequest = 0x00002100, //Automatically print a   
//user defined message.  	
        PrintJobResponse = 0x00002101, //Result of printing the   
//user defined message.  	
        EFTHostDeclinedRequest = 0x00002200, //Request print of the HOST   
//DECLINED RECEIPT for Mobile Top
//Up.  	
        EFTHostDeclinedResponse = 0x00002201, //Result of the printing for   
//HOST DECLINED RECEIPT.  	
        DCCRefundConfirmationRequest = 0x00002300, //Ask the user to provide   
//password to confirm   
//CUP DCC refund.  	
        DCCRefundConfirmationResponse = 0x00002301, //Result of getting the   
//password for confirmation.  	
        MTUHostDeclinedRequest = 0x00002400, //Mobile top up Host   
//Declined Receipt.  	
        MTUHostDeclinedResponse = 0x00002401, //Result of MTU EFT Host   
//declined receipt printing.  	
        MTUOutOfPaperRequest = 0x00002500, //Mobile top up Out of   
//Paper.  	
        MTUOutOfPaperResponse = 0x00002501, //Request to Continue   
//printing the receipt.  	
        AmountNotEligibleRequest = 0x00002600, //Alert the user that amount   
//is greater than the minimum amount
//for TAX FREE refund.  	
        AmountNotEligibleResponse = 0x00002601, //Provides the result of tax   
//free amount eligibility.  	
        TearReportRequest = 0x00002700, //Show tear report message   
//for Report in Mobile Top Up.  	
        TearReportResponse = 0x00002701, //Result of printing Tear   
//Report message.  	
        TearReceiptRequest = 0x00002800, //Ask the user to Tear   
//Mobile Top Up receipt.  	
        TearReceiptResponse = 0x00002801, //Request the user to tear   
//receipt paper.  	
        TipAmountBypassRequest = 0x00002900, //Request to Bypass the Tip   
//dialog.  	
        TipAmountBypassResponse = 0x00002901, //Result of Tip dialog   
//function.  	
        TipAmountEndRequest = 0x00002A00, //Alert the user that the   
//operation is finished.  	
        TipAmountEndResponse = 0x00002A01, //Request if the operation   
//has been finished.  
        /* 	
        Fanfare USE CASES
        */
        DoFanfareGiftTransactionRequest = 0x00002B00, //Start a Fanfare Gift   
//Transaction.  	
        DoFanfareGiftTransactionResponse = 0x00002B01, //The Fanfare Gift   
//Transaction Result.  	
        DoFanfareLoyaltyTransactionRequest = 0x00002C00, //Start a Fanfare Loyalty   
//Card Transaction.  	
        DoFanfareLoyaltyTransactionResponse = 0x00002C01, //The Fanfare Loyalty Card   
//Transaction Result.  	
        DoFanfareReportRequest = 0x00002D00, //Fanfare reports   
//transaction.  	
        DoFanfareReportResponse = 0x00002D01, //Result of the Fanfare   
//reports transaction.  	
        GetFanfarePartialAuthDataRequest = 0x00002E00, //Fetch the available   
//amount of the card for   
//partial authorisation.  	
        SetFanfarePartialAuthStatusResponse = 0x00002E01, //Result of the partial   
//authorisation balance.  	
        GetLastFanfareGiftTransactionDataRequest = 0x00002F00, //Fetch the last Fanfare   
//gift transaction result.  	
        GetLastFanfareGiftTransactionDataResponse = 0x00002F01, //Result of the last   
//Fanfare gift transaction.  	
        GetLastFanfareLoyaltyTxnDataRequest = 0x00003000, //Fetch the last Fanfare   
//loyalty transaction.  	
        GetLastFanfareLoyaltyTxnDataResponse = 0x00003001, //Result of the last   
//Fanfare loyalty transaction.  	
        VoidFailureRequest = 0x00003100, //VoidFailureRequest.  	
        /// <summary>
        /// Pairs with VoidFailureRequest, 0x3100.
        /// </summary>
        VoidFailureResponse = 0x00003101, //Result of   
//VoidFailureRequest.  	
        ClearJournalRequest = 0x00003200, //Request to clear the   
//journal file.  	
        ClearJournalResponse = 0x00003201, //Result of clearing the   
//journal file.  	
        LoyaltyMemberByPassRequest = 0x00003300, //Request to bypass   
//Loyalty Member Dialog.  	
        LoyaltyMemberByPassResponse = 0x00003301, //Response to bypassing   
//Loyalty Member Dialog.  	
        LoyaltyMemberEndRequest = 0x00003400, //Update the transaction/   
//operation completion (To be  
//Used when Bypass was   
//requested).  	
        LoyaltyMemberEndResponse = 0x00003401, //Response for the update of   
//the transaction/operation   
//completion (To be used when  
//Bypass was requested).  	
        GetReportDataRequest = 0x00003500, //Fetch the report message.  	
        /// <summary>
        /// Pairs with GetReportDataRequest (0x3500), although it is described as setting the
        /// message.
        /// </summary>
        GetReportDataResponse = 0x00003501, //Set the report message.  	
        UpdateECRIpAddressRequest = 0x00003600, //Request to dynamically   
//update the IP Address of   
//the POS (Only applicable if   
//dynamic transport channel).  	
        UpdateECRIpAddressResponse = 0x00003601, //Response to updating the IP   
//Address of the POS (Only   
//applicable if dynamic   
//transport channel).  	
        RedCancelOptionRequest = 0x00003700, //Indicates that POS   
//requires a red cancel option   
//for the Electronic Journal.  	
        RedCancelOptionResponse = 0x00003701, //Response to the red cancel   
//option for the Electronic   
//Journal.  	
        DoTransactionCompletionRequest = 0x00003800, //Executes a multiple   
//partial authorisation   
//transaction.  	
        DoTransactionCompletionResponse = 0x00003801, //Response to the request for   
//multiple partial authorisation   
//transaction.  	
        CashbackamountRequest = 0x00003900, //Indicates the cash back   
//amount to display on the   
//receipt.  	
        CashbackamountResponse = 0x00003901, //Response to the request of   
//the amount to display on the   
//receipt.  	
        GetCashbackSelectionDataRequest = 0x00003A00, //Starts a Cash and   
//Cashback.  	
        SetCashbackSelectionstatusResponse = 0x00003A01, //Response to Cash and   
//Cashback.  
        /* 	
        SENDING LEVEL 3 DATA
        */
        CommercialCodeRequest = 0x00003B00, //Sends commercial code.  	
        CommercialCodeResponse = 0x00003B01, //Response to sending   
//commercial code.
        /* 	
        EFT SERVER REPORT
        */
        GetEFTServerReportDataRequest = 0x00003C00, //Fetches the EFT Server   
//report.  	
        GetEFTServerReportDataResponse = 0x00003C01, //Response containing the   
//EFT Server report.
        /* 	
        MTU SERVER REPORT
        */
        GetMTUServerReportDataRequest = 0x00003D00, //Fetches the MTU Server   
//report.  	
        GetMTUServerReportDataResponse = 0x00003D01, //Response containing the   
//MTU report.  	
        PrintCustomerReceiptRequest = 0x00003E00, //Prints the customer   
//receipt.  	
        PrintCustomerReceiptResponse = 0x00003E01, //Response to printing the   
//customer receipt.
        /* 	
        MTU SETTLEMENT REPORT
        */
        GetMobileTopUpSettlementReportDataRequest = 0x00003F00, //Fetches the Mobile Top   
//Up Settlement report.  	
        GetMobileTopUpSettlementReportDataResponse = 0x00003F01, //Response containing the   
//MTU report.  	
        DoPreAuthorisationInquiryRequest = 0x00004000, //Starts the pre-   
//authorisation inquiry.  	
        DoPreAuthorisationInquiryResponse = 0x00004001, //Response to the starting   
//inquiry transaction.
        /* 	
        LAUNCH TMS To DOWNLOAD PARAMETER
        */
        LaunchTMScallRequest = 0x00004100, //Launches TMS calls to   
//download parameters.  	
        LaunchTMScallResponse = 0x00004101, //Result of launching the TMS   
//calls.
        /* 	
        REPRINT LAST TXN DATA
        */
        PrintLastTxnDataRequest = 0x00004200, //Request to print the last   
//approved transaction data.  	
        PrintLastTxnDataResponse = 0x00004201, //Response to the request for   
//printing the last approved   
//transaction.
        /* 	
        APM
        */
        APMShortCoderequest = 0x00004300, //APM Short code request   	
        /// <summary>
        /// Highest code, 0x4301 (17153). It is the last member and has no trailing comma, so a
        /// member added after it needs one.
        /// </summary>
        APMShortCoderesponse = 0x00004301 //APM Short code response  
    }
}
