/*
 * Read-only outcome of a pin pad operation: its CommunicationResult, plus flags for receipts,
 * voiding and success.
 */
using PinPadService.Enums;

namespace PinPadService.Interfaces
{
    public interface IBaseTransaction : Common.Interfaces.IResponse
    {       
        CommunicationResult Result { get; }
        bool IsFiscalReceiptRequired { get; }
        bool IsReceiptRequired { get; }
        bool CanBeVoided { get; }
        bool IsSucceed { get; }
    }
}
