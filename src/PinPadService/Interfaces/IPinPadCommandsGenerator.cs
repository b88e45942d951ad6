/*
 * Internal contract for building pin pad requests as byte data. Every method returns a byte[][],
 * an array of byte buffers, so one operation can yield several buffers. It covers purchases with
 * tip and cash-back variants and their voids, authorizations, refunds, end of day, status and info
 * queries, and the open, close and send confirm steps.
 */
using PinPadService.Enums;

namespace PinPadService.Interfaces
{
    internal interface IPinPadCommandsGenerator
    {
        /// <summary>
        /// Both the command and the value are generic type parameters, so any pair of command and
        /// payload types can be passed without a separate overload for each type.
        /// </summary>
        byte[][] GenericPinPadCommand<Command, Value>(Command command, Value value);
        /// <summary>
        /// DoTransaction
        /// </summary>
        /// <param name="sessionId">Действителен только для MyPos</param>
        byte[][] DoTransaction(decimal amount, string sessionId = "");
        byte[][] TransactionCount();

        byte[][] TestBankConnection();
        byte[][] Refound(decimal amount);
        byte[][] Purchase(decimal amount);
        byte[][] VoidPurchase(decimal amount, string referenceNumber, string authorizationCode);
        byte[][] Purchase(decimal amount,decimal tip);
        byte[][] VoidPurchase(decimal amount,decimal tip, string referenceNumber, string authorizationCode);
        byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack);
        byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode);
        byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack,decimal tip);
        byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack,decimal tip, string referenceNumber, string authorizationCode);

        byte[][] Authorization(decimal amount);
        byte[][] VoidAuthorization(decimal amount, string referenceNumber, string authorizationCode);        
        byte[][] PurchaseCode(decimal amount, string referenceNumber,string authorizationCode);
        byte[][] EndDay();
        byte[][] ReceiveData(byte[] data);
        /// <summary>
        /// The three confirm methods default confirm to true, so calling one with no argument
        /// passes true.
        /// </summary>
        byte[][] OpenConfirm(bool confirm = true);
        byte[][] CloseConfirm(bool confirm = true);
        byte[][] SendConfirm(bool confirm = true);
        byte[][] Transaction(TransactionRecordEnum type);
        byte[][] EndTransaction();
        byte[][] Ping();
        byte[][] GetStatus();
        byte[][] PinPadInfo();
    }
}
