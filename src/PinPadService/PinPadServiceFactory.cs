/*
 * Finds pin pad configurations by reflection over their assembly, then filters them by country and
 * sorts them. Create matches the pin pad name to a configuration, builds a communicator by trying
 * connection kinds in priority order, then picks the service class by name. A non-empty client ID
 * marks a cloud pin pad and decides both the communicator and the Paydroid Prolin service.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Common.Communicators;
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PinPadService.BaseCommandsGenerators;
using PinPadService.BasePinPadServices;
using PinPadService.Enums;
using PinPadService.Helpers;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadServiceStandart.Models.DefaultConfigurations;

namespace PinPadService
{
    /// <summary>
    /// The start of the library: the supported pin pads and the service of the selected one
    /// </summary>
    public static class PinPadServiceFactory
    {
        /// <summary>
        /// The prefix of a cloud pin pad that has no port name, so each request url must then carry
        /// the host.
        /// </summary>
        private const string SecureScheme = "https://";

        /// <summary>
        /// The pin pads that can be used in the country, sorted by name
        /// </summary>
        public static IDefaultPinPadConfiguration[] GetSupportedPinPads(SupportedCountriesEnum country)
        {
            // The configurations are created afresh on every call.
            var pinPads = GetConfigurations().Where(configuration => configuration.SupportedCountryEnums.Contains(country)).ToArray();
            Array.Sort(pinPads, new PinPadsComparer());
            return pinPads;
        }

        /// <summary>
        /// The service of the selected pin pad, connected as its configuration and the settings say
        /// </summary>
        public static IPinPadService Create(ISelectedSettingsPinPad settings, Action<string, string[]> warningVisualizer = null)
        {
            // A name without a configuration throws NotSupportedException carrying the name,
            // before any communicator is built.
            var configuration = GetConfigurations().FirstOrDefault(pinPad => pinPad.PinPadType == settings.PinPadName)
                ?? throw new NotSupportedException(settings.PinPadName.ToString());
            var pinPadSettings = new BasePinPadSettings(settings);
            // The communicator is built before the switch, so a configured name with no case below
            // still throws at default.
            var communicator = CreateCommunicator(configuration, settings);

            switch (settings.PinPadName)
            {
                case SupportedPinPadsEnum.DatecsBluePad50:
                case SupportedPinPadsEnum.DatecsBluePad55:
                case SupportedPinPadsEnum.DatecsBluePad55Plus:
                case SupportedPinPadsEnum.DatecsBluePad5000:
                case SupportedPinPadsEnum.DatecsBlueCash50:
                    return new DatecsBluePadPinPadService(pinPadSettings, communicator, warningVisualizer);
                case SupportedPinPadsEnum.VerifoneVx510:
                case SupportedPinPadsEnum.VerifoneVx520:
                case SupportedPinPadsEnum.VerifoneVx810:
                case SupportedPinPadsEnum.Ingenico:
                    return new BoricaVerifonePinPadService(pinPadSettings, communicator, warningVisualizer);
                case SupportedPinPadsEnum.DskVerifoneVx520:
                    return new DskVerifonePinPadService(pinPadSettings, communicator, warningVisualizer);
                case SupportedPinPadsEnum.RaiffeisenVerifoneVx520:
                    return new RaiffeisenVerifonePinPadService(pinPadSettings, communicator, warningVisualizer);
                case SupportedPinPadsEnum.IngenicoDesk5000:
                    return new IngenicoPinPadService(pinPadSettings, communicator, warningVisualizer);
                case SupportedPinPadsEnum.K300:
                    return new MyPosPinPadService(pinPadSettings, communicator, warningVisualizer);
                case SupportedPinPadsEnum.KaspiPOS:
                    return new KaspiPOSPinPadService(pinPadSettings, communicator, warningVisualizer);
                // With a client ID, the cloud API service is used; without one, the LAN service
                // with its own generator. The guarded case must come first.
                case SupportedPinPadsEnum.PaydroidProlin when IsCloud(settings):
                    return new VivaWalletAPIPinPadService(pinPadSettings, communicator, warningVisualizer);
                case SupportedPinPadsEnum.PaydroidProlin:
                    return new VivaWalletLanPinPadService(pinPadSettings, new VivaWalletPinPadCommandsGenerator(), communicator, warningVisualizer);
                case SupportedPinPadsEnum.DualConnector2x:
                    return new InpasDualConnectorPinPadService(pinPadSettings, communicator, warningVisualizer);
                default:
                    throw new NotSupportedException(settings.PinPadName.ToString());
            }
        }

        private static DefaultPinPadConfiguration[] GetConfigurations()
        {
            // Creates every concrete subclass of DefaultPinPadConfiguration in its assembly
            // through its parameterless constructor, and leaves out those whose type is Undefined.
            return typeof(DefaultPinPadConfiguration).Assembly.GetTypes()
                .Where(type => !type.IsAbstract && typeof(DefaultPinPadConfiguration).IsAssignableFrom(type))
                .Select(type => (DefaultPinPadConfiguration)Activator.CreateInstance(type))
                .Where(configuration => configuration.PinPadType != SupportedPinPadsEnum.Undefined)
                .ToArray();
        }

        /// <summary>
        /// Priority: API when cloud, then ComDLL, then HTTP or LAN when the port name is not a
        /// serial port, otherwise serial.
        /// </summary>
        private static ICommunicator CreateCommunicator(DefaultPinPadConfiguration configuration, ISelectedSettingsPinPad settings)
        {
            var communications = configuration.SupportedCommunication;

            if (communications.ContainsKey(SupportedCommunicationEnum.API) && IsCloud(settings))
            {
                return new HttpCommunicator(string.IsNullOrEmpty(settings.PortName) ? SecureScheme : settings.PortName);
            }

            if (communications.ContainsKey(SupportedCommunicationEnum.ComDLL))
            {
                return new ComDllCommunicator();
            }

            if (communications.TryGetValue(SupportedCommunicationEnum.Http, out var http) && !IsSerialPort(settings.PortName))
            {
                return new HttpCommunicator($"http://{settings.PortName}:{((HttpDefaultConfiguration)http).Port}");
            }

            if (communications.TryGetValue(SupportedCommunicationEnum.Lan, out var lan) && !IsSerialPort(settings.PortName))
            {
                return new TcpCommunicator(settings.PortName, ((LanDefaultConfiguration)lan).Port);
            }

            // With no Serial entry, the defaults of 8 data bits, no parity and one stop bit are
            // used.
            communications.TryGetValue(SupportedCommunicationEnum.Serial, out var serial);
            return new SerialCommunicator(settings.PortName, settings.BaudRateConnection, serial as SerialDefaultConfiguration ?? new SerialDefaultConfiguration());
        }

        private static bool IsCloud(ISelectedSettingsPinPad settings)
        {
            // The example passes an empty client ID when --client is not given, so the pin pad
            // then counts as not in the cloud.
            return !string.IsNullOrEmpty(settings.ClientID);
        }

        /// <summary>
        /// COM3 or /dev/ttyUSB0, as against the host of a LAN pin pad
        /// </summary>
        private static bool IsSerialPort(string portName)
        {
            return portName.StartsWith("/") || Regex.IsMatch(portName, @"^COM\d+$", RegexOptions.IgnoreCase);
        }
    }
}
