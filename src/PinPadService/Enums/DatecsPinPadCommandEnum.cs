/*
 * Internal command codes with explicit values 0 through 10 and no gaps, so any integer in that
 * range casts to a named member.
 */
namespace PinPadService.Enums
{
    enum DatecsPinPadCommandEnum
    {
        Ping = 0,
        TransactionStart = 1,
        TransactionInfo = 2,
        TransactionEnd = 3,
        TransactionInfoByEnumerate = 4,
        TransactionCount = 5,
        PinPadInfo = 6,
        GetDate = 7,
        SetDate = 8,
        PinPadStatus = 9,
        TransactionInfoByTransactionNumber = 10,
    }
}
