/*
 * Shared base for Raiffeisen pin pad defaults. It reports Raiffeisen as the manufacturer and
 * offers a single serial link at 2400 baud, 8 data bits, no parity and one stop bit. Because the
 * class is abstract, derived configurations inherit these values.
 */
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PinPadService.Enums;
using PinPadService.Models.Manufacturer;
using PinPadService.Interfaces;
using PinPadServiceStandart.Models.DefaultConfigurations;
using System.Collections.Generic;

namespace PinPadService.Models.DefaultConfigurations.RaiffeisenPinPads
{
    internal abstract class RaiffeisenStaticDefaultPinPadConfiguration : DefaultPinPadConfiguration
    {
        /// <summary>
        /// A new manufacturer object is created on every read, so callers should compare its
        /// values, not its reference.
        /// </summary>
        public override IPinPadManufacturer МanufacturerInfo => new RaiffeisenManufacturer();

        /// <summary>
        /// The dictionary is built on first read and kept in the inherited field, so later reads
        /// return the same instance and any edits to it persist.
        /// </summary>
        public override IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication =>
            supportedCommunication ?? (supportedCommunication = new Dictionary<SupportedCommunicationEnum, IConfiguration>
            {
                {
                    SupportedCommunicationEnum.Serial,
                    new SerialDefaultConfiguration
                    {
                        BaudRate = "2400",
                        DataBits = 8,
                        Parity = ParityEnum.NONE,
                        StopBits = StopBitsEnum.One
                    }
                },
            });
    }
}
