/*
 * Five public outcomes, numbered 0 to 4 in declaration order.
 */
namespace PinPadService.Enums
{
    public enum CommunicationResult
    {
        Approved,
        Declined,
        Error,
        TryOther,
        TryAgain
    }
}
