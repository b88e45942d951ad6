/*
 * Describes the DualConnector 2.x pin pad, which derives directly from DefaultPinPadConfiguration
 * rather than from a per-manufacturer base. It pairs a new InpasManufacturer per read with a
 * single ComDLL communication entry, a Windows-only OS setting and a country list holding only KZ.
 */
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models.Manufacturer;
using PinPadServiceStandart.Models.DefaultConfigurations;

namespace PinPadService.Models.DefaultConfigurations.Inpas
{
    internal class InpasDualConnectorPinPadConfigurations : DefaultPinPadConfiguration
    {
        /// <summary>
        /// Returns the result of OSSupported.OnlyWindows(), built anew on each read.
        /// </summary>
        public virtual ISupportedOS OSPlatform => OSSupported.OnlyWindows();

        public override IPinPadManufacturer МanufacturerInfo
        {
            get => new InpasManufacturer();
        }

        public override IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication
        {
            get
            {
                // The map is built only when the inherited field is still null. After the first
                // read the same dictionary is returned to every caller of this instance.
                if (supportedCommunication == null)
                {
                    // The ComDLL entry starts with TerminalID set to an empty string and
                    // CurrencyCode fixed at 398. No other communication types are offered.
                    supportedCommunication = new Dictionary<SupportedCommunicationEnum, IConfiguration>()
                    {
                        {
                            SupportedCommunicationEnum.ComDLL, new ComDllDefaultConfiguration
                            {
                                TerminalID = "",
                                CurrencyCode = 398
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
                // The list is created lazily with one entry, KZ, and then reused on every later
                // read.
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

        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.DualConnector2x;

        public override string Name
        {
            get => "DualConnector 2.x";
        }
    }
}
