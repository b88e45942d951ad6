using PinPadDevices.VivaWallet;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;
using PinPadService.Models.VivaWallet;
using PinPadService.Models.VivaWalletResponce;
using Xunit;

namespace PinPadService.Tests
{
    public class VivaWalletTests
    {
        private static IPinPadService Lan()
        {
            return PinPadServiceFactory.Create(new SelectedSettingsPinPad { PinPadName = SupportedPinPadsEnum.PaydroidProlin, PortName = "127.0.0.1" });
        }

        private static IPinPadService Cloud()
        {
            return PinPadServiceFactory.Create(new SelectedSettingsPinPad
            {
                PinPadName = SupportedPinPadsEnum.PaydroidProlin,
                PortName = "http://127.0.0.1:5080/",
                ClientID = "client",
                ClientSecret = "secret",
                TerminalID = "16004321",
            });
        }

        /// <summary>
        /// The last transaction, asked on a connection of its own after a payment
        /// </summary>
        private static IBaseTransaction LastAfterPayment(decimal amount)
        {
            using var terminal = new VivaWalletLanTerminal();
            terminal.Start();
            using (var service = Lan())
            {
                // The result is not checked; a declined payment still becomes the last
                // transaction, and reading it throws, as
                // LanDeclinedLastPaymentThrowsItsDescription expects.
                service.MakePayment(amount);
            }

            using var again = Lan();
            return again.GetLastTransaction();
        }

        [Fact]
        public void LanPaymentReturnsTheAmount()
        {
            using var terminal = new VivaWalletLanTerminal();
            terminal.Start();
            using var service = Lan();

            var payment = (VivaWalletTransactionResponce)service.MakePayment(12.34m);

            Assert.Equal(12.34m, payment.Amount);
            Assert.Equal(101, payment.TransactionNumber);
            Assert.Equal("000000000001", payment.ReferenceNumber);
            Assert.Equal("VISA CARDHOLDER", payment.CardHolderName);
        }

        [Fact]
        public void LanDeclinedPaymentIsNotSucceeded()
        {
            using var terminal = new VivaWalletLanTerminal();
            terminal.Start();
            using var service = Lan();

            // A decline comes back as an unsucceeded result, not as an exception.
            Assert.False(service.MakePayment(10.51m).IsSucceed);
        }

        [Fact]
        public void LanLastTransactionIsTheLastPayment()
        {
            var last = (VivaWalletTransactionResponce)LastAfterPayment(7.5m);

            Assert.Equal(7.5m, last.Amount);
            Assert.Equal("000000000001", last.ReferenceNumber);
        }

        [Fact]
        public void LanConnection()
        {
            using var service = Lan();
            Assert.ThrowsAny<System.Net.Sockets.SocketException>(() => service.IsPinPadConnection());

            using var terminal = new VivaWalletLanTerminal();
            terminal.Start();
            Assert.True(service.IsPinPadConnection());
        }

        [Fact]
        public void LanDeclinedLastPaymentThrowsItsDescription()
        {
            var error = Assert.Throws<PinPadTransactionError>(() => LastAfterPayment(10.51m));

            Assert.Equal(new[] { "Declined By Host" }, error.States);
        }

        [Fact]
        public void CloudPaymentReturnsTheAmount()
        {
            using var cloud = new VivaWalletCloud("client", "secret");
            cloud.Start();
            using var service = Cloud();

            // Cloud payments return VivaWalletApiTransactionResponce, a type apart from the LAN
            // response.
            var payment = (VivaWalletApiTransactionResponce)service.MakePayment(25.4m);

            Assert.Equal(25.4m, payment.Amount);
            // TerminalIdentification echoes the TerminalID of the settings.
            Assert.Equal("16004321", payment.TerminalIdentification);
            Assert.Equal(9001, payment.TransactionNumber);
            Assert.Equal(DateTime.Today, payment.TransactionDateTime.Date);
        }

        [Fact]
        public void CloudFailedSessionThrowsItsMessage()
        {
            using var cloud = new VivaWalletCloud("client", "secret");
            cloud.Start();
            using var service = Cloud();

            var error = Assert.Throws<PinPadTransactionError>(() => service.MakePayment(3.51m));

            // A failed session is thrown as PinPadTransactionError with the cloud's message as its
            // only state.
            Assert.Equal(new[] { "Transaction declined (amount ending in .51)" }, error.States);
        }
    }
}
