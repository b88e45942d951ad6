/*
 * Shared enumerations: countries, connection kinds, serial line settings, communication failure
 * statuses and HTTP methods.
 */
namespace Common.Enums
{
    public enum SupportedCountriesEnum
    {
        Bulgaria,
        Greece,
        GreceLeft,
        GreceRight,
        KZ
    }

    public enum SupportedCommunicationEnum
    {
        Serial,
        Lan,
        Bluetooth,
        Http,
        CDC,
        ComDLL,
        API
    }

    public enum ParityEnum
    {
        NONE,
        ODD,
        EVEN,
        MARK,
        SPACE
    }

    /// <summary>
    /// The values equal the stop bit count; SerialCommunicator maps Two to two stop bits and
    /// anything else to one.
    /// </summary>
    public enum StopBitsEnum
    {
        One = 1,
        Two = 2
    }

    public enum CommunicationStatusEnum
    {
        Error,
        Format,
        NO_CONNECTION_TO_DEVICE,
        NO_RESPONSETIMEOUT,
        NoPinpadResponse,
        Other,
        ReadError,
        RunOutOfExecuteCommandRetries,
        Timeout
    }

    public enum TypeCommunicationEnum
    {
        Port
    }

    /// <summary>
    /// HttpCommunicator sends each value's name as the HTTP method.
    /// </summary>
    public enum RequestMethodEnum
    {
        GET,
        POST,
        DELETE
    }
}
