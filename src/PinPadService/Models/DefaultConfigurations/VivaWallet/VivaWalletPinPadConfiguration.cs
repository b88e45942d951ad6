/*
 * Describes the Paydroid / Prolin pin pad, which derives directly from DefaultPinPadConfiguration.
 * Its country list, type, name and manufacturer are expression-bodied, so each read returns a new
 * list or manufacturer. Only the communication map, offering Lan and API, is cached after its
 * first read.
 */
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PinPadService.Interfaces;
using PinPadService.Models.Manufacturer;
using PinPadServiceStandart.Models.DefaultConfigurations;
using PinPadService.Enums;

namespace PinPadService.Models.DefaultConfigurations.VivaWallet
{
    internal class VivaWalletPinPadConfiguration : DefaultPinPadConfiguration
    {
        /// <summary>
        /// Unlike the lazily cached lists in the other configurations, this builds a new
        /// Greece-only list on every read, so entries a caller adds are gone on the next read.
        /// </summary>
        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums => new List<SupportedCountriesEnum>() { SupportedCountriesEnum.Greece };
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.PaydroidProlin;
        public override string Name => "Paydroid / Prolin";
        public override IPinPadManufacturer МanufacturerInfo => new VivaWalletManufacturer();

        public override IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication
        {
            get
            {
                // The dictionary is created once per instance and then reused for every later
                // read.
                if (supportedCommunication == null)
                {
                    // The Lan entry sets only Port, to 8580. The API entry is an
                    // APIDefaultConfiguration with no properties set.
                    supportedCommunication = new Dictionary<SupportedCommunicationEnum, IConfiguration>()
                    {
                        {
                            SupportedCommunicationEnum.Lan,
                            new LanDefaultConfiguration
                            {
                                Port = 8580
                            }
                        },
                       {
                            SupportedCommunicationEnum.API,
                            new APIDefaultConfiguration
                            {
                            }
                        }
                    };
                    
                }

                return supportedCommunication;
            }
        }

    }
}
