/*
 * Holds the defaults inherited by the Ingenico pin pad classes. A new IngenicoManufacturer is
 * returned on each read of МanufacturerInfo. The communication map offers two entries, Serial and
 * Lan, and subclasses add their type, name and countries.
 */
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PinPadService.Interfaces;
using PinPadService.Models.Manufacturer;
using PinPadServiceStandart.Models.DefaultConfigurations;


namespace PinPadService.Models.DefaultConfigurations.IngenicoPinPads
{
    internal abstract class IngenicoStaticDefaultPinPadConfigurations : DefaultPinPadConfiguration
    {
        public override IPinPadManufacturer МanufacturerInfo
        {
            get => new IngenicoManufacturer();
        }

        public override IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication
        {
            get
            {
                // The dictionary is created once per instance, on the first read. Every later read
                // returns that same object, so a caller's edits to it are kept.
                if (supportedCommunication == null)
                {
                    // The Serial entry is 9600 baud (kept as a string), with 8 data bits, no
                    // parity and one stop bit. The Lan entry is a LanDefaultConfiguration with no
                    // properties set, so it keeps that type's own starting values.
                    supportedCommunication = new Dictionary<SupportedCommunicationEnum, IConfiguration>()
                    {
                        {
                            SupportedCommunicationEnum.Serial, new SerialDefaultConfiguration
                            {
                                BaudRate = "9600",
                                DataBits = 8,
                                Parity = ParityEnum.NONE,
                                StopBits = StopBitsEnum.One,
                            }
                        },
                        {
                            SupportedCommunicationEnum.Lan, new LanDefaultConfiguration
                            {
                                
                            }
                        },
                    };
                }
                return supportedCommunication;
            }
        }
    }
}
