namespace PinPadService.Enums
{
    /// <summary>
    /// Tag numbers for Borica transaction data. Most are two-byte tags such as 0x9F.. and 0xDF...
    /// Amount is the one-byte 0x81 (129). TransactionDate is written in decimal as 154, which is
    /// 0x9A. The trailing comments give decimals, e.g. 0xDF05 is 57093.
    /// </summary>
    enum BoricaTransactionEnum
    {
        //Tag 0x5F20
        /// <summary>
	    /// Имена на държателя
	    /// </summary>
        CardholderName = 0x5F20, //24352

        /// <summary>
        /// КОД ДЪРЖАВА НА ТЕРМИНАЛА
        /// </summary>
        TerminalCountryCode = 0x00009F1A, //40730

        /// <summary>
        ///  Резултат от транзакцията – независимо дали успешна или не
        /// </summary>
        TransactionResult = 0x0000DF05, //57093

        /// <summary>
        /// Код за грешка в транзакцията, ако такъв има
        /// </summary>
        TransactionError = 0x0000DF06, //57094

        //Transaction Details/Акцептанта

        /// <summary>
        /// Име
        /// </summary>
        MerchantName = 0x0000DF31,

        /// <summary>
        /// Град
        /// </summary>
        MerchantCity = 0x0000DF30,

        /// <summary>
        /// Адрес
        /// </summary>
        MerchantAddress = 0x0000DF2F,

        /// <summary>
        /// Пощенски код
        /// </summary>
        MerchantPostCode = 0x0000DF29,

        /// <summary>
        /// Титуляр
        /// </summary>
        MerchantTitle = 0x0000DF2E,

        /// <summary>
        /// Телефон
        /// </summary>
        MerchantPhone = 0x0000DF28, // 57128

        /// <summary>
        /// Идентификатор на терминал
        /// </summary>
        TerminalID = 0x00009F1C,

        /// <summary>
        /// Платежна система
        /// </summary>
        PaymentSystem = 0x0000DF00,

        /// <summary>
        /// Номер по маска на картата
        /// </summary>
        MaskedPan = 0x0000DF0A,

        /// <summary>
        /// Same value as CardholderName (0x5F20, 24352). ToString on that value may return either
        /// name, and a switch cannot have case labels for both.
        /// </summary>
        CardHolder = 0x5F20, //24352

        CardInterface = 0x0000DF25, //57125

        CardScheme = 0x0000DF60, //57184

        /// <summary>
        /// Теглене или плащане
        /// </summary>
        TransactionType = 0x0000DF10, //57104

        LoyalityPoints = 0x0000DF0B, //57099

        /// <summary>
        /// Сума за плащане
        /// </summary>
        Amount = 0x00000081, // 129

        /// <summary>
        /// Втора сума за плащане
        /// </summary>
        SecondaryAmount = 0x0000DF04, //57092

        Signature = 0x0000DF23, //57123

        /// <summary>
        /// Код за платежна карта
        /// </summary>
        TransactionNumber = 0x00009F41,

        /// <summary>
        /// Номер на референция
        /// </summary>
        ReferenceNumber = 0x0000DF07, //57095

        /// <summary>
        /// Код за авторизация на транзакцията от акцептанта
        /// </summary>
        AutorizationCode = 0x0000DF08, //57096

        /// <summary>
        /// HostError (0xDF09) is a separate tag from TransactionError (0xDF06).
        /// </summary>
        HostError = 0x0000DF09, //57097

        ServerAPN = 0x0000DF50, //57168

        ServerUserName = 0x0000DF53, //57171

        ServerPassword = 0x0000DF54, //57172

        TransactionBatchNumber = 0x0000DF61, //57185

        ServerLanIp = 0x0000DF6C, //57196

        ServerLanPort = 0x0000DF6D, //57197

        /// <summary>
        /// TerminalMerchantID is 0x9F16 and differs from TerminalID, which is 0x9F1C.
        /// </summary>
        TerminalMerchantID = 0x00009F16, //40726

        InterfaceID = 0x0000DF62, //57186

        ApplicationID = 0x00009F06, //40710

        /// <summary>
        /// MaskedPan: Номер по маска на картата ( напр. 9549 %%%% %%%%  6917).
        /// Cryptogram Криптограма.
        /// Amount Сумата за плащане.
        /// Secondary Amount Втора сума, използва се при конвертиране от една валута в друга (Dynamic currency conversion).
        /// </summary>
        Cryptogram = 0x00009F26, //40742

        /// <summary>
        /// Дата на транзакцията
        /// </summary>
        TransactionDate = 154,

        /// <summary>
        /// Час на транзакцията UTC
        /// </summary>
        TransactionTime = 0x00009F21, //40737

        /// <summary>
        /// Идентификационен номер на издателя
        /// </summary>
        IssuerID = 0x0000DF79, //57209

        TransactionState = 0x0000DF12, //57106

        CurrencyName = 0x0000DF27, //57127

        CashBack = 0x00009F04, //40708

        /// <summary>
        /// Differs from ReferenceNumber (0xDF07) despite the similar name, so choose the tag by
        /// value.
        /// </summary>
        TransactionReferencenumber = 0x0000DF01, //57089

        /// <summary>
        /// Differs from AutorizationCode (0xDF08) despite the similar name.
        /// </summary>
        TransactionAutorizationCode = 0x0000DF02, //57090

        Service = 0x0000DF63, //57187

        SecondaryCurrencyName = 0x0000DF19, //57113

        HashPan = 0x0000DF5A, //57178

        RNRefund = 0x0000DF13, //57107
    }
}
