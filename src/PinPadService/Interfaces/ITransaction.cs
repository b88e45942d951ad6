/*
 * Extends IBaseTransaction with the card interface, Datecs transaction and void types, and whether
 * a signature is needed.
 */
using PinPadService.Enums;

namespace PinPadService.Interfaces
{
    public interface ITransaction : IBaseTransaction
    {
        CardInterfaceEnum CardInterface { get; }
        DatecsTransactionEnum TransactionType { get; }
        DatecsTransactionEnum VoidTransactionType { get; }
        bool SignatureNeed { get; }
    }
}
