using Common.Exceptions;
using Common.Helpers;
using PinPadDevices.Datecs;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;
using Xunit;

namespace PinPadService.Tests
{
    /// <summary>
    /// Each job of a Datecs BluePad through the factory, against the stand-in terminal (on a pseudo-terminal) and bank host
    /// </summary>
    public sealed class DatecsTests : IDisposable
    {
        private readonly PseudoTerminal line = new PseudoTerminal();
        /// <summary>
        /// The host is built with 0 and the terminal takes host.Port afterwards, so the terminal
        /// follows whatever port the host reports rather than a fixed number.
        /// </summary>
        private readonly DatecsBankHost host = new DatecsBankHost(0);
        private readonly DatecsTerminal terminal;
        private readonly IPinPadService service;

        /// <summary>
        /// Host and terminal are started before the service exists; the terminal opens
        /// DevicePortName and the service is given PortName of the same line.
        /// </summary>
        public DatecsTests()
        {
            this.terminal = new DatecsTerminal(this.line.DevicePortName, this.host.Port);
            this.host.Start();
            this.terminal.Start();
            this.service = PinPadServiceFactory.Create(new SelectedSettingsPinPad { PinPadName = SupportedPinPadsEnum.DatecsBluePad50, PortName = this.line.PortName });
        }

        /// <summary>
        /// Tears down in reverse order of dependence: service, terminal, host, line.
        /// </summary>
        public void Dispose()
        {
            this.service.Dispose();
            this.terminal.Dispose();
            this.host.Dispose();
            this.line.Dispose();
        }

        [Fact]
        public void MakePayment()
        {
            var payment = Record(this.service.MakePayment(12.50m));
            Assert.Equal((CommunicationResult.Approved, DatecsTransactionEnum.Purchase, 12.50m, "1"), (payment.Result, payment.TransactionType, payment.Amount, payment.ReferenceNumber));
            Assert.NotEmpty(payment.AutorizationCode);
        }

        /// <summary>
        /// A tip is folded into Amount: 10 plus 2 gives 12.
        /// </summary>
        [Fact]
        public void MakePaymentWithTip() => Assert.Equal(12m, Record(this.service.MakePayment(10m, 2m)).Amount);

        [Fact]
        public void MakePaymentWithCashBack()
        {
            var payment = Record(this.service.MakePaymentWithCashBack(20m, 5m));
            Assert.Equal((DatecsTransactionEnum.PurchaseCashBack, 20m, 5m), (payment.TransactionType, payment.Amount, payment.CashBack));
        }

        [Fact]
        public void MakePaymentWithCashBackAndTip()
        {
            // The tip adds to Amount but not to CashBack: 20 plus 1 gives Amount 21 while CashBack
            // stays 5.
            var payment = Record(this.service.MakePaymentWithCashBack(20m, 5m, 1m));
            Assert.Equal((DatecsTransactionEnum.PurchaseCashBack, 21m, 5m), (payment.TransactionType, payment.Amount, payment.CashBack));
        }

        [Fact]
        public void VoidPayment()
        {
            var payment = Record(this.service.MakePayment(12.50m));
            // The void takes the payment's reference and code and must come back as VoidPurchase
            // carrying the same amount, reference and code.
            var voided = Record(this.service.VoidPayment(12.50m, payment.ReferenceNumber, payment.AutorizationCode));
            Assert.Equal((DatecsTransactionEnum.VoidPurchase, 12.50m, payment.ReferenceNumber, payment.AutorizationCode), (voided.TransactionType, voided.Amount, voided.ReferenceNumber, voided.AutorizationCode));
        }

        [Fact]
        public void VoidPaymentWithCashBack()
        {
            var payment = Record(this.service.MakePaymentWithCashBack(20m, 5m));
            // A cash-back void is reported as VoidPurchase too; its reference number is not
            // compared here.
            var voided = Record(this.service.VoidPaymentWithCashBack(20m, 5m, payment.ReferenceNumber, payment.AutorizationCode));
            Assert.Equal((DatecsTransactionEnum.VoidPurchase, 20m, 5m, payment.AutorizationCode), (voided.TransactionType, voided.Amount, voided.CashBack, voided.AutorizationCode));
        }

        [Fact]
        public void StartAuthorization()
        {
            var authorization = Record(this.service.StartAuthorization(30m));
            Assert.Equal((DatecsTransactionEnum.Authorization, 30m), (authorization.TransactionType, authorization.Amount));
        }

        [Fact]
        public void VoidAuthorization()
        {
            var authorization = Record(this.service.StartAuthorization(30m));
            var voided = Record(this.service.VoidAuthorization(30m, authorization.ReferenceNumber, authorization.AutorizationCode));
            Assert.Equal((DatecsTransactionEnum.VoidAuthorization, 30m, authorization.ReferenceNumber), (voided.TransactionType, voided.Amount, voided.ReferenceNumber));
        }

        [Fact]
        public void FinishAuthorization()
        {
            var authorization = Record(this.service.StartAuthorization(30m));
            // Finishing for less than was authorized is allowed: 30 authorized, 25 finished,
            // reported as PurchaseCode with the authorization's code.
            var finished = Record(this.service.FinishAuthorization(25m, authorization.ReferenceNumber, authorization.AutorizationCode));
            Assert.Equal((DatecsTransactionEnum.PurchaseCode, 25m, authorization.AutorizationCode), (finished.TransactionType, finished.Amount, finished.AutorizationCode));
        }

        [Fact]
        public void EndOfDay()
        {
            // After a payment of 10, EndOfDay must return a single record of 10 and leave
            // GetAllTransactions empty afterwards.
            this.service.MakePayment(10m);
            Assert.Equal(10m, Record(Assert.Single(this.service.EndOfDay())).Amount);
            Assert.Empty(this.service.GetAllTransactions());
        }

        [Fact]
        public void GetAllTransactions()
        {
            this.service.MakePayment(10m);
            this.service.StartAuthorization(20m);
            var transactions = this.service.GetAllTransactions().Select(Record);
            // Records must come back in the order they were made: the purchase of 10 before the
            // authorization of 20.
            Assert.Equal(new[] { (DatecsTransactionEnum.Purchase, 10m), (DatecsTransactionEnum.Authorization, 20m) }, transactions.Select(record => (record.TransactionType, record.Amount)));
        }

        [Fact]
        public void GetLastTransaction()
        {
            var payment = Record(this.service.MakePayment(20m));
            var last = Record(this.service.GetLastTransaction());
            Assert.Equal((20m, payment.ReferenceNumber, payment.AutorizationCode), (last.Amount, last.ReferenceNumber, last.AutorizationCode));
        }

        [Fact]
        public void TestBankConnection()
        {
            var test = Record(this.service.TestBankConnection());
            Assert.Equal((CommunicationResult.Approved, DatecsTransactionEnum.TestBankConnection), (test.Result, test.TransactionType));
        }

        [Fact]
        public void IsPinPadConnection() => Assert.True(this.service.IsPinPadConnection());

        [Fact]
        public void IsPinPadConnectionOfASilentTerminalIsFalse()
        {
            using var silentLine = new PseudoTerminal();
            using var silent = PinPadServiceFactory.Create(new SelectedSettingsPinPad { PinPadName = SupportedPinPadsEnum.DatecsBluePad50, PortName = silentLine.PortName });
            Assert.False(silent.IsPinPadConnection());
        }

        [Fact]
        public void Disconnect()
        {
            this.service.MakePayment(10m);
            // After Disconnect a connection check must still succeed.
            this.service.Disconnect();
            Assert.True(this.service.IsPinPadConnection());
        }

        [Fact]
        public void DeclinedPaymentEndsInTransactionErrorAndHangsTillEnded()
        {
            // 1000.01 must be declined with the LimitError name among States; the payment of 5
            // right after must be approved, so the declined one does not leave the service stuck.
            var error = Assert.Throws<PinPadTransactionError>(() => this.service.MakePayment(1000.01m));
            Assert.Equal(CommunicationResult.Declined, error.Result);
            Assert.Contains(EnumHelper<DatecsPinPadErrorEnum>.GetName(DatecsPinPadErrorEnum.LimitError), error.States);
            Assert.Equal(CommunicationResult.Approved, this.service.MakePayment(5m).Result);
        }

        [Fact]
        public void NoDataEndsGetAllTransactions()
        {
            // the terminal counts the declined transaction, but keeps no record of it
            Assert.Throws<PinPadTransactionError>(() => this.service.MakePayment(1500m));
            // GetAllTransactions must then return an empty list instead of throwing.
            Assert.Empty(this.service.GetAllTransactions());
        }

        /// <summary>
        /// 999.99 must surface as a CommunicationException rather than a transaction error.
        /// </summary>
        [Fact]
        public void BadChecksumIsCommunicationException() => Assert.Throws<CommunicationException>(() => this.service.MakePayment(999.99m));

        [Fact]
        public void ZeroAmountIsOutOfRange() => Assert.Throws<ArgumentOutOfRangeException>(() => this.service.MakePayment(0m));

        /// <summary>
        /// A direct cast: a response of another type fails the test with an InvalidCastException
        /// instead of an assertion message.
        /// </summary>
        private static DatecsPinPadTransactionResponse Record(IBaseTransaction transaction) => (DatecsPinPadTransactionResponse)transaction;
    }
}
