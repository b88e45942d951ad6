/*
 * Fallback configuration for a pin pad whose type is Undefined. It has an empty name, the
 * undefined manufacturer and a serial link at 115200 baud, with the other serial settings left at
 * the SerialDefaultConfiguration defaults. Every country in SupportedCountriesEnum counts as
 * supported.
 */
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PinPadService.Enums;
using PinPadService.Models.Manufacturer;
using PinPadService.Interfaces;
using PinPadServiceStandart.Models.DefaultConfigurations;
using System.Collections.Generic;
using System.Linq;
using System;

namespace PinPadService.Models.DefaultConfigurations
{
    internal class UndefinedPinPadConfiguration : DefaultPinPadConfiguration
    {
        public override PinPadService.Enums.SupportedPinPadsEnum PinPadType =>  PinPadService.Enums.SupportedPinPadsEnum.Undefined;
        public override string Name => string.Empty;
        public override IPinPadManufacturer МanufacturerInfo => new UndefinedManufacturer();

        /// <summary>
        /// Only BaudRate is set here. The dictionary is created on first read and cached in the
        /// inherited field.
        /// </summary>
        public override IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication =>
            supportedCommunication ?? (supportedCommunication = new Dictionary<SupportedCommunicationEnum, IConfiguration>
            {
                {
                    SupportedCommunicationEnum.Serial,
                    new SerialDefaultConfiguration
                    {
                        BaudRate = "115200",
                    }
                },
            });
        /// <summary>
        /// Enum.GetValues returns every declared member, so a country added to the enum becomes
        /// supported here with no change. The list is built once and then reused.
        /// </summary>
        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums => supportedcountryEnums ?? 
            (supportedcountryEnums = new List<SupportedCountriesEnum>(Enum.GetValues(typeof(SupportedCountriesEnum)).Cast<SupportedCountriesEnum>().ToList()));
    
    }
}
