using PinPadDevices.Ingenico;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;
using Xunit;

namespace PinPadService.Tests
{
    public sealed class IngenicoTerminalFixture : IDisposable
    {
        public IngenicoTerminalFixture()
        {
            this.Terminal.Start();
        }

        public IngenicoTerminal Terminal { get; } = new IngenicoTerminal();

        public void Dispose()
        {
            this.Terminal.Dispose();
        }
    }

    public class IngenicoTests : IClassFixture<IngenicoTerminalFixture>
    {
        private static IPinPadService Create()
        {
            // An address as PortName gives a TCP connection; a device path would give a serial
            // one, as the factory tests show.
            return PinPadServiceFactory.Create(new SelectedSettingsPinPad { PinPadName = SupportedPinPadsEnum.IngenicoDesk5000, PortName = "127.0.0.1" });
        }

        [Fact]
        public void MakePaymentIsApproved()
        {
            using var service = Create();
            Assert.True(service.MakePayment(12.50m).IsSucceed);
        }

        [Fact]
        public void VoidPaymentIsApproved()
        {
            using var service = Create();
            Assert.True(service.VoidPayment(12.50m, "1", "A1").IsSucceed);
        }

        [Fact]
        public void EndOfDayIsAuthorized()
        {
            using var service = Create();
            // An authorized end of day is expected to return an empty collection.
            Assert.Empty(service.EndOfDay());
        }

        [Fact]
        public void GetLastTransactionReturnsTheLastPayment()
        {
            using var service = Create();
            service.MakePayment(7.50m);
            Assert.True(service.GetLastTransaction().IsSucceed);
        }

        [Fact]
        public void LastTransactionAfterEndOfDayIsNotProcessed()
        {
            using var service = Create();
            service.EndOfDay();
            var last = service.GetLastTransaction();
            Assert.False(last.IsSucceed);
            // After end of day there is no last transaction, so the answer is not succeeded and
            // States holds Notprocessed.
            Assert.Equal(new[] { "Notprocessed" }, last.States);
        }

        [Fact]
        public void PaymentThatFailsToReachTheHostIsNotSucceeded()
        {
            using var service = Create();
            var payment = service.MakePayment(12.10m);
            Assert.False(payment.IsSucceed);
            // A host failure comes back as an unsucceeded result with Result Error, not as an
            // exception as the busy and cancelled cases do.
            Assert.Equal(CommunicationResult.Error, payment.Result);
            Assert.Equal(new[] { "Connectionfailure" }, payment.States);
        }

        [Fact]
        public void IsPinPadConnectionAsksTheState()
        {
            using var service = Create();
            Assert.True(service.IsPinPadConnection());
        }

        [Fact]
        public void BusyTerminalRefusesPayment()
        {
            using var service = Create();
            // The test expects the payment after 10.99 to be refused as busy, thrown with
            // TryAgain.
            service.MakePayment(10.99m);
            var error = Assert.Throws<PinPadTransactionError>(() => service.MakePayment(5m));
            Assert.Equal(CommunicationResult.TryAgain, error.Result);
        }

        [Fact]
        public void CancelledPaymentThrows()
        {
            using var service = Create();
            var error = Assert.Throws<PinPadTransactionError>(() => service.MakePayment(12.77m));
            Assert.Equal(new[] { "Cancelled" }, error.States);
        }
    }
}
