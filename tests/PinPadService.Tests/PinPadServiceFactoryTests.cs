/*
 * Checks PinPadServiceFactory: that the terminal list of a country is sorted by name and holds
 * only that country's models, and that Create picks the service class from the model and the
 * communicator from the settings. The communicator is read by reflection from the private
 * pinPadCommunicator field, which may be declared on a base class of the service.
 */
using System.Reflection;
using Common.Enums;
using PinPadService.Enums;
using PinPadService.Models;
using Xunit;

namespace PinPadService.Tests
{
    public class PinPadServiceFactoryTests
    {
        [Fact]
        public void ListsTheTerminalsOfACountrySortedByName()
        {
            var bulgarian = PinPadServiceFactory.GetSupportedPinPads(SupportedCountriesEnum.Bulgaria).Select(pinPad => pinPad.Name).ToArray();

            // Compared with a current-culture ordering of the same names; Kaspi POS is listed for
            // KZ and not for Bulgaria, and the KZ list must be exactly these two names in this
            // order.
            Assert.Equal(bulgarian.OrderBy(name => name, StringComparer.CurrentCulture), bulgarian);
            Assert.Contains("Datecs BluePad 50", bulgarian);
            Assert.Contains("Verifone VX 810", bulgarian);
            Assert.DoesNotContain("Kaspi POS", bulgarian);
            Assert.Equal(new[] { "DualConnector 2.x", "Kaspi POS" }, PinPadServiceFactory.GetSupportedPinPads(SupportedCountriesEnum.KZ).Select(pinPad => pinPad.Name));
        }

        /// <summary>
        /// Each row gives model, PortName and ClientID and the expected type names; Ingenico gets
        /// TCP for an address and serial for a device path, and Paydroid gets TCP for an address or
        /// HTTP when ClientID is set and PortName is empty.
        /// </summary>
        [Theory]
        [InlineData(SupportedPinPadsEnum.DatecsBlueCash50, "/dev/ttyACM0", "", "DatecsBluePadPinPadService", "SerialCommunicator")]
        [InlineData(SupportedPinPadsEnum.VerifoneVx810, "COM3", "", "BoricaVerifonePinPadService", "SerialCommunicator")]
        [InlineData(SupportedPinPadsEnum.DskVerifoneVx520, "/dev/ttyUSB0", "", "DskVerifonePinPadService", "SerialCommunicator")]
        [InlineData(SupportedPinPadsEnum.RaiffeisenVerifoneVx520, "/dev/ttyUSB0", "", "RaiffeisenVerifonePinPadService", "SerialCommunicator")]
        [InlineData(SupportedPinPadsEnum.IngenicoDesk5000, "127.0.0.1", "", "IngenicoPinPadService", "TcpCommunicator")]
        [InlineData(SupportedPinPadsEnum.IngenicoDesk5000, "/dev/ttyUSB0", "", "IngenicoPinPadService", "SerialCommunicator")]
        [InlineData(SupportedPinPadsEnum.K300, "/dev/ttyUSB0", "", "MyPosPinPadService", "SerialCommunicator")]
        [InlineData(SupportedPinPadsEnum.PaydroidProlin, "127.0.0.1", "", "VivaWalletLanPinPadService", "TcpCommunicator")]
        [InlineData(SupportedPinPadsEnum.PaydroidProlin, "", "client", "VivaWalletAPIPinPadService", "HttpCommunicator")]
        [InlineData(SupportedPinPadsEnum.KaspiPOS, "127.0.0.1", "", "KaspiPOSPinPadService", "HttpCommunicator")]
        [InlineData(SupportedPinPadsEnum.DualConnector2x, "COM9", "", "InpasDualConnectorPinPadService", "ComDllCommunicator")]
        public void CreatesTheServiceOfTheFamilyOnTheConnectionOfTheSettings(SupportedPinPadsEnum pinPad, string portName, string clientId, string service, string communicator)
        {
            using var created = PinPadServiceFactory.Create(new SelectedSettingsPinPad { PinPadName = pinPad, PortName = portName, ClientID = clientId });

            Assert.Equal(service, created.GetType().Name);
            // Only type names are compared, so the communicator's own state is not checked.
            Assert.Equal(communicator, FindField(created.GetType(), "pinPadCommunicator").GetValue(created).GetType().Name);
        }

        private static FieldInfo FindField(Type type, string name)
        {
            // Walks up base types until one declares the field; if none does, BaseType becomes
            // null past object and the call on null throws NullReferenceException.
            return type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic) ?? FindField(type.BaseType, name);
        }
    }
}
