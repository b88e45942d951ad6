using Common.Enums;
using Common.Exceptions;
using PinPadDevices.DskRaiffeisen;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;
using Xunit;

namespace PinPadService.Tests
{
    /// <summary>
    /// A Verifone Vx520 stand-in of DSK or Raiffeisen on a pseudo-terminal, and its service made through the factory
    /// </summary>
    public abstract class VerifoneTests<TTerminal> : IDisposable where TTerminal : VerifoneTerminal, new()
    {
        protected readonly TTerminal terminal = new TTerminal();
        protected readonly IPinPadService service;
        private readonly PseudoTerminal line = new PseudoTerminal();
        private readonly string terminalId;

        protected VerifoneTests(SupportedPinPadsEnum pinPad, string terminalId)
        {
            this.terminalId = terminalId;
            this.terminal.Start(this.line.DevicePortName);
            this.service = PinPadServiceFactory.Create(new SelectedSettingsPinPad { PinPadName = pinPad, PortName = this.line.PortName });
        }

        public void Dispose()
        {
            this.service.Dispose();
            this.terminal.Dispose();
            this.line.Dispose();
        }

        [Fact]
        public void MakePaymentWithCashBack_ReturnsAmountAndCashBack()
        {
            // dynamic binds Result, Amount and CashBack on the runtime type of the response,
            // whatever type the call declares.
            dynamic payment = this.service.MakePaymentWithCashBack(20m, 5.50m);

            Assert.Equal(CommunicationResult.Approved, payment.Result);
            Assert.Equal(20m, payment.Amount);
            Assert.Equal(5.50m, payment.CashBack);
        }

        [Fact]
        public void AnswerCutShort_EndsInCommunicationException()
        {
            // With CutFrames at 3 the service is expected to give up with a CommunicationException
            // whose status is RunOutOfExecuteCommandRetries, not to return a result.
            this.terminal.CutFrames = 3;

            var error = PseudoTerminal.ExceptionOf(() => this.service.MakePayment(12.34m));

            Assert.Equal(CommunicationStatusEnum.RunOutOfExecuteCommandRetries, Assert.IsType<CommunicationException>(error).Status);
        }

        [Fact]
        public void DeclinedPayment_ThrowsWithTheErrorText()
        {
            var error = Assert.Throws<PinPadTransactionError>(() => this.service.MakePayment(1500m));

            Assert.Equal(new[] { "Transaction rejected" }, error.States);
        }

        /// <summary>
        /// A payment of 12.34: the first of the terminal, approved
        /// </summary>
        protected dynamic Pay()
        {
            dynamic payment = this.service.MakePayment(12.34m);

            Assert.Equal(CommunicationResult.Approved, payment.Result);
            Assert.Equal(12.34m, payment.Amount);
            Assert.Equal("000001", payment.AutorizationCode);
            Assert.Equal(this.terminalId, payment.TerminalIdentification);
            return payment;
        }
    }

    public sealed class DskTests : VerifoneTests<DskTerminal>
    {
        public DskTests()
            : base(SupportedPinPadsEnum.DskVerifoneVx520, "DSK00520")
        {
        }

        [Fact]
        public void MakePayment_ReturnsTheAmountAsked()
        {
            var payment = this.Pay();

            Assert.Equal("411111", payment.PrefixCardNumber);
            Assert.True(payment.IsFiscalReceiptRequired);
        }

        [Fact]
        public void IsPinPadConnection_IsTrueAfterTheHandshake()
        {
            Assert.True(this.service.IsPinPadConnection());
        }

        [Fact]
        public void WrongLrc_IsAnsweredWithNakAndTheRepeatIsTaken()
        {
            // One frame with a wrong LRC is answered by one NAK, the repeat is accepted and the
            // check still succeeds.
            this.terminal.WrongLrcFrames = 1;

            Assert.True(this.service.IsPinPadConnection());
            Assert.Equal(1, this.terminal.Naks);
        }

        [Fact]
        public void ThreeNaks_MakeTheConnectionCheckFalse()
        {
            // Three bad frames make the check return false rather than throw.
            this.terminal.WrongLrcFrames = 3;

            Assert.False(this.service.IsPinPadConnection());
        }
    }
}
