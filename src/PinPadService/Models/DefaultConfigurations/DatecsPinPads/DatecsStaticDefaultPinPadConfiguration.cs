/*
 * Holds the defaults inherited by the Datecs pin pad classes. Each read of МanufacturerInfo builds
 * a new DatecsManufacturer, and the communication map offers Serial and Bluetooth. Subclasses may
 * replace the map, as the BlueCash 50 class does.
 */
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PinPadService.Interfaces;
using PinPadService.Models.Manufacturer;
using PinPadServiceStandart.Models.DefaultConfigurations;


namespace PinPadService.Models.DefaultConfigurations.DatecsPinPads
{
    internal abstract class DatecsStaticDefaultPinPadConfiguration : DefaultPinPadConfiguration
    {
        public override IPinPadManufacturer МanufacturerInfo
        {
            get => new DatecsManufacturer();
        }

        public override IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication
        {
            get
            {
                // The map is created once per instance, on the first read. Later reads return the
                // same dictionary.
                if (supportedCommunication == null)
                {
                    // Only the serial baud rate (115200, as a string) is set, so the other serial
                    // settings keep whatever SerialDefaultConfiguration starts with. The Bluetooth
                    // entry is a LanDefaultConfiguration with nothing set.
                    supportedCommunication = new Dictionary<SupportedCommunicationEnum, IConfiguration>()
                    {
                        {
                            SupportedCommunicationEnum.Serial, new SerialDefaultConfiguration
                            {
                                BaudRate = "115200",
                              }
                        },
                        {
                            SupportedCommunicationEnum.Bluetooth, new LanDefaultConfiguration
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
