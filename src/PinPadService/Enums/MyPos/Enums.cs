using System;

namespace PinPadService.Enums.MyPos
{
    #region Вспомогательные Enum

    /// <summary>
    /// Numbers are implicit in declaration order: PROTOCOL is 0 and AMOUNT is 10. Members marked as
    /// unused still hold a place, so deleting one shifts all later values.
    /// </summary>
    public enum MyPosPropertyEnum
    {
        /// <summary>
        /// Протокол по которому будет обмен (pureness/json)
        /// </summary>
        PROTOCOL,
        /// <summary>
        /// Версия протокола
        /// </summary>
        Version,
        /// <summary>
        /// Метод
        /// </summary>
        METHOD,
        /// <summary>
        /// Идентификатор асинхронного вызова. Уникальный номер
        /// </summary>
        SID,
        /// <summary>
        /// Язык ответа (ru/en/az)
        /// </summary>
        LANG,
        /// <summary>
        /// Этап вызова (Start, End, Partial)
        /// </summary>
        STAGE,
        /// <summary>
        /// Статус вызова (Success/Failed/BadRequest)
        /// </summary>
        STATUS,
        /// <summary>
        /// Не используется
        /// </summary>
        MESSAGE_LENGTH,
        /// <summary>
        /// Не используется
        /// </summary>
        HEADER,
        /// <summary>
        /// Не используется
        /// </summary>
        TOTAL_LENGTH,
        /// <summary>
        /// Сумма транзакции. Формат - только цифры без запятоq
        /// </summary>
        AMOUNT,
        /// <summary>
        /// Код валюты согласно ISO 4217
        /// </summary>
        CURRENCY,
        /// <summary>
        /// Таймаут вызова в секундах
        /// </summary>
        TIMEOUT,
        /// <summary>
        /// IP адрес эквайера
        /// </summary>
        IP,
        /// <summary>
        /// Порт эквайера
        /// </summary>
        PORT,
        /// <summary>
        /// Не используется
        /// </summary>
        CHAIN,
        /// <summary>
        /// Количество доступных попыток
        /// </summary>
        TRIES_LEFT,
        /// <summary>
        /// Код авторизации транзакции
        /// </summary>
        AUTH_CODE,
        APPROVAL,
        /// <summary>
        /// Дата транзакции
        /// </summary>
        TX_DATE_LOCAL,
        /// <summary>
        /// Время транзакции
        /// </summary>
        TX_TIME_LOCAL,
        /// <summary>
        /// RRN is 21. Inserting a member above any point changes the numbers of everything below
        /// it.
        /// </summary>
        RRN,
        /// <summary>
        /// Значение валюты. Ex:- „AZN“, „RUR“ and „USD“
        /// </summary>
        CURRENCY_NAME,
        /// <summary>
        /// ID устройства
        /// </summary>
        TERMINAL_ID,
        TERMINAL_NAME,
        MERCHANT_ID,
        MERCHANT_NAME,
        MERCHANT_AL1,
        MERCHANT_AL2,
        PAN_MASKED,
        EMBOSS_NAME,
        AID,
        AID_NAME,
        APPL_PREF_NAME,
        CVM,
        ENTRY_MODE,
        STAN,
        SIGNATURE_NOT_REQ,
        PRINTER,
        CONFIG_LOGO,
        LOGO_TYPE,
        CREDENTIAL,
        LAST_TX_TYPE,
        SID_ORIGINAL,
        PRIMARY_CHAIN,
        SECONDARY_CHAIN,
        SOFTWARE_VERSION,
        /// <summary>
        /// Серийный номер устройства
        /// </summary>
        SN,
        /// <summary>
        /// VERSION differs from Version only in case. They are separate members, and a
        /// case-insensitive name lookup cannot tell them apart.
        /// </summary>
        VERSION,
        CURRENT_VERSION,
        PRINT_RECEIPT,
        DECLINED_REASON1,
        DECLINED_REASON2,
        /// <summary>
        /// FIXED_PINPAD is 53. New members go after it to keep existing numbers.
        /// </summary>
        FIXED_PINPAD

    }

    #endregion
}
