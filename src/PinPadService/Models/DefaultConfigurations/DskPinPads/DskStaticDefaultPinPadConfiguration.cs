/*
 * Supplies the defaults shared by the DSK pin pad classes. Each read of МanufacturerInfo creates a
 * new DskManufacturer, and the communication map has one Serial entry. Subclasses add the type,
 * name and countries.
 */
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PinPadService.Interfaces;
using PinPadService.Models.Manufacturer;
using PinPadServiceStandart.Models.DefaultConfigurations;


namespace PinPadService.Models.DefaultConfigurations.DskPinPads
{
    internal abstract class DskStaticDefaultPinPadConfiguration : DefaultPinPadConfiguration
    {
        public override IPinPadManufacturer МanufacturerInfo
        {
            get => new DskManufacturer();
        }

        public override IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication
        {
            get
            {
                // The map is built once per instance, on the first read. Later reads return that
                // same dictionary, so a caller's changes to it persist.
                if (supportedCommunication == null)
                {
                    // The serial line is 2400 baud (kept as a string), with 8 data bits, no parity
                    // and one stop bit.
                    supportedCommunication = new Dictionary<SupportedCommunicationEnum, IConfiguration>()
                        {
                            {
                                SupportedCommunicationEnum.Serial, new SerialDefaultConfiguration
                                {
                                    BaudRate = "2400",
                                    DataBits = 8,
                                    Parity = ParityEnum.NONE,
                                    StopBits = StopBitsEnum.One,
                                }
                            }
                        };
                    }
                return supportedCommunication;
            }
        }
    }
}
