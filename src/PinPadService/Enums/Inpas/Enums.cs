/*
 * Enums for the Inpas connector: command names, the names request and field used for XML, the
 * numbered fields of an SA packet, and DualConnector logger errors and transaction statuses. The
 * last two give each member a Russian Description text. InpasSAPacketEnum mixes explicit and
 * implicit values. A member without a value takes the previous value plus one, so the numbering
 * has gaps where no field is defined.
 */
using System;
using System.ComponentModel;

namespace PinPadService.Enums.Inpas
{
    #region Вспомогательные Enum
    public enum InpasCommandsEnum
    {
        MakePayment,
        VoidPayment
    }

    public enum InpasXmlFildesEnum
    {
        request,
        field
    }

    public enum InpasSAPacketEnum
    {
        /// <summary>
        /// Worked example: CardEntryMode is 8, so PINCodingMode is 9, PAN is 10 and TextResponse is
        /// 19. The run then restarts at TerminalDateTime with 21. Inserting a member without a
        /// value shifts every implicit value after it.
        /// </summary>
        Amount,
        AdditionalAmount,
        CurrencyCode = 4,
        DateTimeHost = 6,
        CardEntryMode = 8,
        PINCodingMode,
        PAN,
        CardExpiryDate,
        TRACK2,
        AuthorizationCode,
        ReferenceNumber,
        ResponseCodeHost,
        PinBlock,
        PinKey,
        WorkKey,
        TextResponse,
        TerminalDateTime = 21,
        TrxID = 23,
        OperationCode = 25,
        TerminalTrxID,
        TerminalID,
        MerchantID,
        DebitAmount,
        DebitCount,
        CreditAmount,
        CreditCount,
        OrigOperation = 34,
        MAC = 36,
        Status = 39,
        AdminTrack2,
        AdminPinBlock,
        AdminPAN,
        AdminCardExpiryDate,
        AdminCardEntryMode = 46,
        /// <summary>
        /// VoidDebitAmount is 49, so the next five members take 50 to 54, ending at HostTrxID.
        /// </summary>
        VoidDebitAmount = 49,
        VoidDebitCount,
        VoidCreditAmount,
        VoidCreditCount,
        ProcessingFlag,
        HostTrxID,
        RecipientAddress = 56,
        DeviceSerNumber = 63,
        CommandMode,
        CommandMode2,
        CommandResult = 67,
        FileData = 70,
        CashierRequest = 76,
        CashierResponse,
        AccountType = 79,
        CommodityCode,
        PaymentDetails,
        ProviderCode,
        Acquirer,
        AdditionalData = 86,
        ReceiptData = 90,


    }
    #endregion
    #region ответ от DualConnector логгера
    /// <summary>
    /// OK is 0 and the next four members take 1 to 4. CONFIG_NOT_FOUND restarts at 6, so no member
    /// has the value 5, and CONFIG_ERROR_GUI ends at 14.
    /// </summary>
    public enum DualConnectorErrorEnum
    {
        [Description("ошибок нет")]
        OK = 0,
        [Description("истёк таймаут операции")]
        TIMEOUT,
        [Description("ошибка создания LOG файла")]
        LOG_ERROR,
        [Description("общая ошибка")]
        SYSTEM_ERROR,
        [Description("ошибка данных запроса")]
        REQUEST_ERROR,
        [Description("не найден файл конфигурации")]
        CONFIG_NOT_FOUND = 6,
        [Description("ошибка формата файла конфигурации")]
        CONFIG_ERROR_FORMAT,
        [Description("ошибка параметров логирования")]
        CONFIG_ERROR_LOG,
        [Description("ошибка в параметрах терминала")]
        CONFIG_ERROR_DEVICES,
        [Description("ошибка настройки устройства на COM порт")]
        CONFIG_ERROR_DUBLCOMPORTS,
        [Description("ошибка в выходных параметрах")]
        CONFIG_ERROR_OUTPUT,
        [Description("ошибка при передаче образа чека")]
        PRINT_ERROR,
        [Description("ошибка установки связи с устройством")]
        ERROR_CONNECT,
        [Description("ошибка в параметрах настройки интерфейса взаимодействия с пользователем.")]
        CONFIG_ERROR_GUI
    }
    #endregion
    #region ответ DualConnector транзакции
    /// <summary>
    /// Every value is explicit and out of order, so moving a member does not change any value.
    /// ERROR_CONNECT is 13 here, the same number and text as ERROR_CONNECT in the error enum.
    /// </summary>
    public enum DualConnectorStatusEnum
    {
        [Description("Одобрено")]
        Approved = 1,
        [Description("Отказано")]
        Denied = 16,
        [Description("Выполнено в OFFLINE")]
        MadeOFFLINE = 17,
        [Description("Нет соединения")]
        NoСonnection = 34,
        [Description("Операция прервана")]
        aborted = 53,
        [Description("ошибка установки связи с устройством")]
        ERROR_CONNECT = 13,
    }
    #endregion
}
