/*
 * Supplies the defaults shared by the Borica pin pad classes that derive from it. Each read of
 * МanufacturerInfo builds a new BoricaManufacturer, and the communication map holds one Serial
 * entry. Subclasses add the pin pad type, name and countries.
 */
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PinPadService.Interfaces;
using PinPadService.Models.Manufacturer;
using PinPadServiceStandart.Models.DefaultConfigurations;


namespace PinPadService.Models.DefaultConfigurations.BoricaPinPads
{
    internal abstract class BoricaStaticDefaultPinPadConfiguration : DefaultPinPadConfiguration
    {
        public override IPinPadManufacturer МanufacturerInfo
        {
            get => new BoricaManufacturer();
        }

        public override IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication
        {
            get
            {
                // The map is built once per instance, on the first read. Later reads hand back the
                // same dictionary, so a caller's edits to it persist.
                if (supportedCommunication == null)
                {
                    // The serial line is 1200 baud (kept as a string), with 7 data bits, even
                    // parity and two stop bits.
                    supportedCommunication = new Dictionary<SupportedCommunicationEnum, IConfiguration>()
                        {
                            {
                                SupportedCommunicationEnum.Serial, new SerialDefaultConfiguration
                                {
                                    BaudRate = "1200",
                                    DataBits = 7,
                                    Parity = ParityEnum.EVEN,
                                    StopBits = StopBitsEnum.Two,
                                }
                            }
                        };
                    }
                return supportedCommunication;
            }
        }
    }
}
