/*
 * Describes the Datecs BlueCash 50, which differs from the other Datecs defaults. It replaces the
 * inherited Serial and Bluetooth map with a single CDC entry and supplies its own OS support
 * flags. Its country list holds only Bulgaria.
 */
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models.DefaultConfigurations.DatecsPinPads
{
    internal class DatecsBlueCash50DefaultPinPadConfiguration : DatecsStaticDefaultPinPadConfiguration
    {
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.DatecsBlueCash50;
        /// <summary>
        /// The four flags are passed in order to OSSupported.InitProp, which defines their meaning.
        /// A new object is built on every read.
        /// </summary>
        public override ISupportedOS OSPlatform => OSSupported.InitProp(false,false,true,false);
        public override IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication
        {
            get
            {
                // This getter never calls the base getter, so the Datecs Serial and Bluetooth
                // defaults do not appear for this model. The SDCDefaultConfiguration starts with
                // no properties set, and the map is cached after the first read.
                if (supportedCommunication == null)
                {
                    supportedCommunication = new Dictionary<SupportedCommunicationEnum, IConfiguration>()
                    {
                        {
                            SupportedCommunicationEnum.CDC, new SDCDefaultConfiguration
                            {
                            }
                        }
                    };
                }
                return supportedCommunication;
            }
        }
        public override string Name
        {
            get => "Datecs BlueCash 50";
        }

        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums
        {
            get
            {
                // The list is created once per instance and then reused, so additions made by a
                // caller show up on later reads.
                if (supportedcountryEnums == null)
                {
                    supportedcountryEnums = new List<SupportedCountriesEnum>()
                    {
                        SupportedCountriesEnum.Bulgaria
                    };
                }
                return supportedcountryEnums;
            }
        }
    }
}
