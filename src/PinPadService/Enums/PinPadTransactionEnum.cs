/*
 * Internal transaction field identifiers, numbered 0 to 6 implicitly in declaration order.
 */
namespace PinPadService.Enums
{
    enum PinPadTransactionEnum
    {
        TransactionDate = 0,
        TransactionTime,
        TransactionAmount,
        TransactionCashBack,
        TransactionTip,
        TransactionReference,
        TransactionAuthorizationCode,
    }
}
