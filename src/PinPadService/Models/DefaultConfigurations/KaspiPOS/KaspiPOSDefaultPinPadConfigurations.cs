/*
 * Describes the Kaspi POS terminal, which derives directly from DefaultPinPadConfiguration. It
 * pairs a new KaspiPOSManufacturer per read with a single Http communication entry, and its
 * country list holds only KZ. Both the map and the list are cached in inherited fields after their
 * first read.
 */
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models.Manufacturer;
using PinPadServiceStandart.Models.DefaultConfigurations;

namespace PinPadService.Models.DefaultConfigurations.KaspiPOS
{
    internal class KaspiPOSDefaultPinPadConfigurations : DefaultPinPadConfiguration
    {
        public override IPinPadManufacturer МanufacturerInfo
        {
            get => new KaspiPOSManufacturer();
        }

        public override IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication
        {
            get
            {
                // The dictionary is built once per instance, on the first read. Later reads return
                // the same object, so edits made through it persist.
                if (supportedCommunication == null)
                {
                    // The only entry is Http, with Port set to 8080. Every other
                    // HttpDefaultConfiguration property keeps the value that type starts with.
                    supportedCommunication = new Dictionary<SupportedCommunicationEnum, IConfiguration>()
                    {
                        {
                            SupportedCommunicationEnum.Http, new HttpDefaultConfiguration
                            {
                                Port = 8080,                                   
                            }
                        }                       
                    };
                }

                return supportedCommunication;
            }
        }

        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums
        {
            get
            {
                // The list is filled with KZ on the first read only, and that same instance is
                // returned on every later read.
                if (supportedcountryEnums == null)
                {
                    supportedcountryEnums = new List<SupportedCountriesEnum>()
                    {
                         SupportedCountriesEnum.KZ
                    };
                }
                return supportedcountryEnums;
            }
        }

        /// <summary>
        /// The pin pad type and name are fixed values and are not cached, since each read simply
        /// returns a constant.
        /// </summary>
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.KaspiPOS;

        public override string Name
        {
            get => "Kaspi POS";
        }
    }
}
