using PinPadDevices.MyPos;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;
using PinPadService.Models.MyPos;
using Xunit;

namespace PinPadService.Tests
{
    /// <summary>
    /// A myPOS K300 on a serial line, answered by its stand-in: one for all the tests, so that only the first payment updates it
    /// </summary>
    public sealed class MyPosLine : IDisposable
    {
        public MyPosLine()
        {
            this.Terminal = new MyPosTerminal(this.Line.DevicePortName);
            this.Terminal.Start();
        }

        public PseudoTerminal Line { get; } = new PseudoTerminal();

        public MyPosTerminal Terminal { get; }

        public void Dispose()
        {
            this.Terminal.Dispose();
            this.Line.Dispose();
        }
    }

    public sealed class MyPosTests : IClassFixture<MyPosLine>
    {
        private readonly MyPosLine myPos;

        public MyPosTests(MyPosLine myPos)
        {
            this.myPos = myPos;
        }

        [Fact]
        public void MakePayment_ReturnsTheAmount()
        {
            using var service = this.Create();
            var payment = (MyPosTransactionResponce)service.MakePayment(12.50m);
            Assert.True(payment.IsSucceed);
            Assert.Equal(12.50m, payment.Amount);
        }

        [Fact]
        public void GetLastTransaction_ReturnsTheLastPayment()
        {
            string reference;
            using (var service = this.Create())
            {
                // The reference is kept from the first service, which is disposed before a second
                // one reads the last transaction.
                reference = ((MyPosTransactionResponce)service.MakePayment(7.30m)).ReferenceNumber;
            }

            using var other = this.Create();
            // The second service, on a new connection, must read the payment back from the
            // terminal rather than from anything the first service held.
            var last = (MyPosTransactionResponce)other.GetLastTransaction();
            Assert.Equal(7.30m, last.Amount);
            Assert.Equal(reference, last.ReferenceNumber);
        }

        [Fact]
        public void IsPinPadConnection_IsTrue()
        {
            using var service = this.Create();
            Assert.True(service.IsPinPadConnection());
        }

        [Fact]
        public void MakePayment_ErrorStatus_ThrowsWithItsText()
        {
            using var service = this.Create();
            // 5.20 is expected to come back as an error status whose text is the single state.
            var error = Assert.Throws<PinPadTransactionError>(() => service.MakePayment(5.20m));
            Assert.Equal(CommunicationResult.Error, error.Result);
            Assert.Equal(new[] { "NOT COMPLETED LAST TX" }, error.States);
        }

        [Fact]
        public void MakePayment_ReplySplitOverTwoReads_ReturnsTheAmount()
        {
            this.myPos.Terminal.SplitReplies = true;
            try
            {
                using var service = this.Create();
                // The service must join the two reads into one reply to return 3.40.
                Assert.Equal(3.40m, ((MyPosTransactionResponce)service.MakePayment(3.40m)).Amount);
            }
            finally
            {
                this.myPos.Terminal.SplitReplies = false;
            }
        }

        private IPinPadService Create()
        {
            return PinPadServiceFactory.Create(new SelectedSettingsPinPad
            {
                PinPadName = SupportedPinPadsEnum.K300,
                PortName = this.myPos.Line.PortName,
                BaudRateConnection = 115200,
            });
        }
    }
}
