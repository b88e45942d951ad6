/*
 * Checks the Inpas DualConnector 2.x service built by the factory on an approved and a declined
 * payment, and checks that the command generator writes the port of the settings into its XML
 * request.
 */
using System.Text;
using PinPadService;
using PinPadService.BaseCommandsGenerators;
using PinPadService.Enums;
using PinPadService.Enums.Inpas;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.Exceptions;
using PinPadService.Models.Inpas;
using Xunit;

namespace PinPadService.Tests
{
    /// <summary>
    /// Inpas DualConnector 2.x through the factory; the ComDLL communicator loads the stand-in DualConnector.dll that the test project references
    /// </summary>
    public class InpasTests
    {
        private static IPinPadService Create()
        {
            return PinPadServiceFactory.Create(new SelectedSettingsPinPad
            {
                PinPadName = SupportedPinPadsEnum.DualConnector2x,
                PortName = "COM9",
                TerminalID = "00012345",
                CurrenciCode = 398,
            });
        }

        [Fact]
        public void PaymentIsApproved()
        {
            using var service = Create();

            // The cast fails the test if the service returns another response type.
            var payment = (InpasDualConnectroTransactionResponce)service.MakePayment(12.50m);

            Assert.Equal(CommunicationResult.Approved, payment.Result);
            Assert.Equal(12.50m, payment.Amount);
            Assert.Equal("00012345", payment.TerminalIdentification);
            // Reference and authorization code are checked only by shape, twelve and six digits.
            Assert.Matches("^[0-9]{12}$", payment.ReferenceNumber);
            Assert.Matches("^[0-9]{6}$", payment.AutorizationCode);
        }

        [Fact]
        public void DeniedPaymentIsTransactionError()
        {
            using var service = Create();

            var error = Assert.Throws<PinPadTransactionError>(() => service.MakePayment(10.99m));

            Assert.Equal(CommunicationResult.Declined, error.Result);
            // The first state carries the decline text as the connector returns it.
            Assert.Equal("Отказано", error.States[0]);
        }

        [Fact]
        public void RequestNamesThePortOfTheSettings()
        {
            var generator = new InpasDualConnectorCommandGenerator(new SelectedSettingsPinPad { PortName = "COM3", CurrenciCode = 398 });

            var request = Encoding.UTF8.GetString(generator.GenericPinPadCommand(InpasCommandsEnum.MakePayment, 1250L)[0]);

            // The number is taken from the port name, COM3 being written as 3 in the ncom element.
            Assert.Contains("<ncom>3</ncom>", request);
        }
    }
}
