using Common.Enums;
using Common.Exceptions;
using Common.Resources;
using PinPadDevices.Borica;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;
using Xunit;

namespace PinPadService.Tests
{
    /// <summary>
    /// A Verifone Vx520 of Borica, as a cash register uses it, against the Borica stand-in on a pseudo-terminal
    /// </summary>
    public sealed class BoricaTests : IDisposable
    {
        private readonly PseudoTerminal line = new PseudoTerminal();
        private readonly BoricaTerminal terminal;
        private readonly IPinPadService service;

        public BoricaTests()
        {
            this.terminal = new BoricaTerminal(this.line.DevicePortName);
            this.terminal.Start();
            this.service = PinPadServiceFactory.Create(new SelectedSettingsPinPad
            {
                PinPadName = SupportedPinPadsEnum.VerifoneVx520,
                PortName = this.line.PortName,
                BaudRateConnection = 1200,
            });
        }

        public void Dispose()
        {
            this.service.Dispose();
            this.terminal.Dispose();
            this.line.Dispose();
        }

        [Fact]
        public void MakePayment_ReturnsTheAmount()
        {
            var payment = Assert.IsType<BoricaPinPadAmountSucceedResponse>(this.service.MakePayment(12.34m));

            Assert.True(payment.IsSucceed);
            Assert.Equal(12.34m, payment.Amount);
            Assert.Equal("BG520001", payment.TerminalIdentification);
            Assert.Equal(15, payment.ReferenceNumber.Length);
            Assert.Equal("Purchase", payment.TransactionTypeName);
        }

        [Fact]
        public void MakePayment_WhileThePoolIsBusy_ReturnsTheAmount()
        {
            // Queues 32 work items that all block on one event, holding thread-pool threads while
            // the payment runs; Set in the finally block releases them even when the assertion
            // fails, so later tests do not inherit a blocked pool.
            var busy = new ManualResetEventSlim();
            for (var i = 0; i < 32; i++)
            {
                ThreadPool.QueueUserWorkItem(_ => busy.Wait());
            }

            try
            {
                Assert.Equal(12.34m, Assert.IsType<BoricaPinPadAmountSucceedResponse>(this.service.MakePayment(12.34m)).Amount);
            }
            finally
            {
                busy.Set();
            }
        }

        [Fact]
        public void MakePaymentWithCashBack_ReturnsAmountAndCashBack()
        {
            // Amount and CashBack come back apart, as 20 and 5.5, not as a total of 25.5.
            var payment = Assert.IsType<BoricaPinPadAmountCashBackSucceedResponse>(this.service.MakePaymentWithCashBack(20m, 5.5m));

            Assert.True(payment.IsSucceed);
            Assert.Equal(20m, payment.Amount);
            Assert.Equal(5.5m, payment.CashBack);
        }

        [Fact]
        public void EndOfDay_ReturnsTheClosing()
        {
            var endDay = Assert.IsType<BoricaPinPadEndDaySucceedResponse>(Assert.Single(this.service.EndOfDay()));

            Assert.True(endDay.IsSucceed);
            Assert.Equal("BG520001", endDay.TerminalIdentification);
        }

        [Fact]
        public void IsPinPadConnection_IsTrue()
        {
            Assert.True(this.service.IsPinPadConnection());
        }

        [Fact]
        public void IsPinPadConnection_OfASilentTerminal_IsFalseTillItAnswers()
        {
            using var silentLine = new PseudoTerminal();
            using var silent = PinPadServiceFactory.Create(new SelectedSettingsPinPad { PinPadName = SupportedPinPadsEnum.VerifoneVx520, PortName = silentLine.PortName });

            Assert.False(silent.IsPinPadConnection());

            using var terminal = new BoricaTerminal(silentLine.DevicePortName);
            terminal.Start();
            Assert.True(silent.IsPinPadConnection());
        }

        [Fact]
        public void MakePayment_AnswerCutShort_ThrowsTimeout()
        {
            // Cut is set to 1 before paying; the payment must then end in a CommunicationException
            // whose Status is Timeout.
            this.terminal.Cut = 1;

            var error = PseudoTerminal.ExceptionOf(() => this.service.MakePayment(3m));

            Assert.Equal(CommunicationStatusEnum.Timeout, Assert.IsType<CommunicationException>(error).Status);
        }

        [Fact]
        public void MakePayment_OverTheLimit_ThrowsTheErrorText()
        {
            // One more than BoricaTerminal.Limit must be declined with exactly one state, the
            // localized strRejectBorica text.
            var error = Assert.Throws<PinPadTransactionError>(() => this.service.MakePayment(BoricaTerminal.Limit + 1));

            Assert.Equal(CommunicationResult.Declined, error.Result);
            Assert.Equal(new[] { LocalizationService.GetValue("strRejectBorica") }, error.States);
        }

        [Fact]
        public void MakePayment_AfterNak_RepeatsTheFrame()
        {
            this.terminal.Garbled = 1;

            var payment = Assert.IsType<BoricaPinPadAmountSucceedResponse>(this.service.MakePayment(3m));

            Assert.Equal(3m, payment.Amount);
            Assert.Equal(3, this.terminal.Frames);
        }

        [Fact]
        public void VoidPayment_IsNotSupported()
        {
            var error = Assert.Throws<NotImplementedException>(() => this.service.VoidPayment(1m, "1", "1"));

            Assert.Equal(LocalizationService.GetValue("strNotSupportedFunction"), error.Message);
        }
    }
}
