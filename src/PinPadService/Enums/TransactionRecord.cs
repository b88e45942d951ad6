/*
 * Public record selectors numbered 1 to 4, plus All at 10; no member has value 0.
 */
namespace PinPadService.Enums
{
    public enum TransactionRecordEnum
    {
        First = 1,
        Next = 2,
        Last = 3,
        Previous = 4,
        All = 10
    }
}
