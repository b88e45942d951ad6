/*
 * Public pin pad contract covering payments with optional tip and cash-back, refunds,
 * authorizations with void and finish, payment voids, bank connection tests, transaction queries
 * and end of day. Each operation except Disconnect and IsPinPadConnection comes in two forms: an
 * Async method that returns a Task, and a blocking twin with the same parameters. Single
 * operations yield one IBaseTransaction, while GetAllTransactions and EndOfDay yield arrays. The
 * interface extends IDisposable, so whoever holds an instance should dispose it.
 */
using System;
using System.Threading.Tasks;

namespace PinPadService.Interfaces
{
    public interface IPinPadService:IDisposable
    {
        bool HasPrinter { get; }

        Task<IBaseTransaction> StartAuthorizationAsync(decimal amount);
        IBaseTransaction StartAuthorization(decimal amount);
        Task<IBaseTransaction> VoidAuthorizationAsync(decimal amount,string referenceNumber,string authorizationCode);
        IBaseTransaction VoidAuthorization(decimal amount, string referenceNumber, string authorizationCodee);
        Task<IBaseTransaction> FinishAuthorizationAsync(decimal amount, string referenceNumber, string authorizationCode);        
        IBaseTransaction FinishAuthorization(decimal amount, string referenceNumber, string authorizationCode);

        /// <summary>
        /// A refund takes only an amount, with no reference number or authorization code, unlike
        /// the void methods.
        /// </summary>
        Task<IBaseTransaction> RefoundPaymentAsync(decimal amount);
        IBaseTransaction RefoundPayment(decimal amount);

        Task<IBaseTransaction> MakePaymentAsync(decimal amount);
        IBaseTransaction MakePayment(decimal amount);
        Task<IBaseTransaction> MakePaymentAsync(decimal amount,decimal tip);
        IBaseTransaction MakePayment(decimal amount,decimal tip);
        Task<IBaseTransaction> MakePaymentWithCashBackAsync(decimal amount,decimal cashBack);
        IBaseTransaction MakePaymentWithCashBack(decimal amount, decimal cashBack);
        Task<IBaseTransaction> MakePaymentWithCashBackAsync(decimal amount,decimal cashBack,decimal tip);
        IBaseTransaction MakePaymentWithCashBack(decimal amount, decimal cashBack,decimal tip);

        Task<IBaseTransaction> TestBankConnectionAsync();
        IBaseTransaction TestBankConnection();
        Task<IBaseTransaction> VoidPaymentAsync(decimal amount, string referenceNumber, string authorizationCode);
        IBaseTransaction VoidPayment(decimal amount, string referenceNumber, string authorizationCode);
        Task<IBaseTransaction> VoidPaymentWithCashBackAsync(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode);
        IBaseTransaction VoidPaymentWithCashBack(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode);

        /// <summary>
        /// Returns an array of transactions instead of a single result, and EndOfDay does the same.
        /// </summary>
        Task<IBaseTransaction[]> GetAllTransactionsAsync();
        IBaseTransaction[] GetAllTransactions();
        Task<IBaseTransaction> GetLastTransactionAsync();
        IBaseTransaction GetLastTransaction();
        Task<IBaseTransaction[]> EndOfDayAsync();
        IBaseTransaction[] EndOfDay();
        void Disconnect();
        bool IsPinPadConnection();
    }
}
