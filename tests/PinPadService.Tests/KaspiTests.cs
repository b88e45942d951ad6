using Common.Enums;
using PinPadDevices.Kaspi;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;
using PinPadService.Models.KaspiPOS;
using Xunit;

namespace PinPadService.Tests
{
    public sealed class KaspiTests : IDisposable
    {
        private readonly KaspiPOSTerminal terminal = new KaspiPOSTerminal();

        public KaspiTests()
        {
            this.terminal.Start();
        }

        public void Dispose() => this.terminal.Dispose();

        private static IPinPadService Create() => PinPadServiceFactory.Create(new SelectedSettingsPinPad
        {
            PinPadName = SupportedPinPadsEnum.KaspiPOS,
            PortName = "127.0.0.1",
            SupportedCountriesEnum = SupportedCountriesEnum.KZ,
        });

        [Fact]
        public void PaymentReturnsTheChequeOfTheAmount()
        {
            using var service = Create();

            // IsType requires exactly KaspiPOSTransactionResponce, not a derived type.
            var payment = Assert.IsType<KaspiPOSTransactionResponce>(service.MakePayment(1250m));

            Assert.Equal(CommunicationResult.Approved, payment.Result);
            Assert.Equal(1250m, payment.Amount);
            Assert.Equal("KASPI001", payment.TerminalIdentification);
            Assert.False(string.IsNullOrEmpty(payment.ReferenceNumber));
            Assert.False(string.IsNullOrEmpty(payment.AutorizationCode));
        }

        [Fact]
        public void ErrorAnswerEndsInTransactionErrorWithItsMessage()
        {
            using var service = Create();

            var error = Assert.Throws<PinPadTransactionError>(() => service.MakePayment(KaspiPOSTerminal.Limit + 1));

            Assert.Equal(CommunicationResult.Error, error.Result);
            Assert.Contains("declined", error.States[0]);
        }
    }
}
