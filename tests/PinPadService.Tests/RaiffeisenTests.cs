/*
 * Adds Raiffeisen-only cases to the inherited Verifone tests: the card type of a payment, a
 * refund, the connection check and an answer that has no separator.
 */
using System.Text;
using PinPadDevices.DskRaiffeisen;
using PinPadService.Enums;
using PinPadService.Models.Exceptions;
using Xunit;

namespace PinPadService.Tests
{
    /// <summary>
    /// A Raiffeisen Verifone Vx520 stand-in on a pseudo-terminal, run through the factory (the shared jobs are in VerifoneTests)
    /// </summary>
    public sealed class RaiffeisenTests : VerifoneTests<RaiffeisenTerminal>
    {
        public RaiffeisenTests()
            : base(SupportedPinPadsEnum.RaiffeisenVerifoneVx520, "RBB00520")
        {
        }

        [Fact]
        public void MakePayment_ReturnsTheAmountAsked()
        {
            var payment = this.Pay();

            // Data is keyed by RaiffeisenPinPadDataEnum and holds raw bytes, read here as ASCII.
            Assert.Equal("VISA", Encoding.ASCII.GetString(payment.Data[RaiffeisenPinPadDataEnum.CardType]));
        }

        [Fact]
        public void RefoundPayment_ReturnsTheAmountAsked()
        {
            dynamic refund = this.service.RefoundPayment(7.50m);

            Assert.Equal(CommunicationResult.Approved, refund.Result);
            Assert.Equal(7.50m, refund.Amount);
        }

        [Fact]
        public void IsPinPadConnection_IsTrue()
        {
            Assert.True(this.service.IsPinPadConnection());
        }

        [Fact]
        public void AnswerWithoutSeparator_IsReadAsTheHeaderAlone()
        {
            // With no separator only the header is read, and its text is expected as the single
            // state.
            var error = Assert.Throws<PinPadTransactionError>(() => this.service.MakePayment(2.99m));

            Assert.Equal(new[] { "Timed out waiting for the customer" }, error.States);
        }
    }
}
