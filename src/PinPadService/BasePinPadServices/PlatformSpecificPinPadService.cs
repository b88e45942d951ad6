/*
 * Defines a device-neutral payment terminal service: derived classes implement each terminal
 * operation synchronously, and this base adds a Task-returning wrapper for most of them. Each
 * wrapper moves the blocking call off the caller's thread and returns its result unchanged, so
 * callers such as a UI thread can await a terminal operation without freezing. No state is held
 * here, and no call order is enforced; any required ordering comes from the derived
 * implementation.
 */
using PinPadService.Interfaces;
using System;
using System.Threading.Tasks;

namespace PinPadService.BasePinPadServices
{
    /// <summary>
    /// Derived classes supply every abstract member below, and the async wrappers are inherited
    /// as-is, so they dispatch through the derived overrides.
    /// </summary>
    abstract class PlatformSpecificPinPadService : IPinPadService
    {
        #region Properties
        /// <summary>
        /// Abstract, so each derived terminal type reports for itself whether it has a printer.
        /// </summary>
        public abstract bool HasPrinter { get; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Each synchronous operation runs on the calling thread and blocks until the derived
        /// implementation returns a transaction result.
        /// </summary>
        public abstract IBaseTransaction StartAuthorization(decimal amount);

        public abstract IBaseTransaction VoidAuthorization(decimal amount, string referenceNumber, string authorizationCode);

        public abstract IBaseTransaction FinishAuthorization(decimal amount, string referenceNumber, string authorizationCode);

        public abstract IBaseTransaction RefoundPayment(decimal amount);

        public abstract IBaseTransaction MakePayment(decimal amount);

        public abstract IBaseTransaction MakePayment(decimal amount, decimal tip);

        public abstract IBaseTransaction MakePaymentWithCashBack(decimal amount, decimal cashBack);

        public abstract IBaseTransaction MakePaymentWithCashBack(decimal amount, decimal cashBack, decimal tip);

        public abstract IBaseTransaction TestBankConnection();

        public abstract IBaseTransaction VoidPayment(decimal amount, string referenceNumber, string authorizationCode);

        public abstract IBaseTransaction VoidPaymentWithCashBack(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode);

        public abstract IBaseTransaction[] GetAllTransactions();

        public abstract IBaseTransaction GetLastTransaction();

        public abstract IBaseTransaction[] EndOfDay();

        /// <summary>
        /// Both Dispose and Disconnect are left entirely to the derived class, and nothing here
        /// calls either of them.
        /// </summary>
        public abstract void Dispose();

        public abstract void Disconnect();

        public abstract bool IsPinPadConnection();

        /// <summary>
        /// Runs the synchronous call on the thread pool and awaits it, so an exception thrown by
        /// StartAuthorization reaches the caller when the returned task is awaited rather than at
        /// call time.
        /// </summary>
        public async Task<IBaseTransaction> StartAuthorizationAsync(decimal amount)
        {
            return await Task.Run(() => StartAuthorization(amount));
        }

        public async Task<IBaseTransaction> VoidAuthorizationAsync(decimal amount, string referenceNumber, string authorizationCode)
        {
            return await Task.Run(() => VoidAuthorization(amount, referenceNumber, authorizationCode));
        }

        public async Task<IBaseTransaction> FinishAuthorizationAsync(decimal amount, string referenceNumber, string authorizationCode)
        {
            return await Task.Run(() => FinishAuthorization(amount, referenceNumber, authorizationCode));
        }

        public async Task<IBaseTransaction> RefoundPaymentAsync(decimal amount)
        {
            return await Task.Run(() => RefoundPayment(amount));
        }

        public async Task<IBaseTransaction> MakePaymentAsync(decimal amount)
        {
            return await Task.Run(() => MakePayment(amount));
        }

        public async Task<IBaseTransaction> MakePaymentAsync(decimal amount, decimal tip)
        {
            return await Task.Run(() => MakePayment(amount, tip));
        }

        public async Task<IBaseTransaction> MakePaymentWithCashBackAsync(decimal amount, decimal cashBack)
        {
            return await Task.Run(() => MakePaymentWithCashBack(amount, cashBack));
        }

        public async Task<IBaseTransaction> MakePaymentWithCashBackAsync(decimal amount, decimal cashBack, decimal tip)
        {
            return await Task.Run(() => MakePaymentWithCashBack(amount, cashBack, tip));
        }

        public async Task<IBaseTransaction> TestBankConnectionAsync()
        {
            return await Task.Run(() => TestBankConnection());
        }

        public async Task<IBaseTransaction> VoidPaymentAsync(decimal amount, string referenceNumber, string authorizationCode)
        {
            return await Task.Run(() => VoidPayment(amount, referenceNumber, authorizationCode));
        }

        public async Task<IBaseTransaction> VoidPaymentWithCashBackAsync(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode)
        {
            return await Task.Run(() => VoidPaymentWithCashBack(amount, cashBack, referenceNumber, authorizationCode));
        }

        public async Task<IBaseTransaction[]> GetAllTransactionsAsync()
        {
            return await Task.Run(() => GetAllTransactions());
        }

        /// <summary>
        /// Returns the task directly instead of awaiting it, and Task.Factory.StartNew schedules on
        /// TaskScheduler.Current rather than the thread pool default that Task.Run uses, so called
        /// from inside a task with a custom scheduler it may not run on the pool.
        /// </summary>
        public Task<IBaseTransaction> GetLastTransactionAsync()
        {
            return Task.Factory.StartNew(() => GetLastTransaction());
        }

        public async Task<IBaseTransaction[]> EndOfDayAsync()
        {
            return await Task.Run(() => EndOfDay());
        }

        /// <summary>
        /// Wraps the boolean connection check the same way, yielding true or false exactly as
        /// IsPinPadConnection returns it.
        /// </summary>
        public async Task<bool> IsPipPadConnectioAsync()
        {
            return await Task.Run(() => IsPinPadConnection());
        }
        #endregion
    }
}
