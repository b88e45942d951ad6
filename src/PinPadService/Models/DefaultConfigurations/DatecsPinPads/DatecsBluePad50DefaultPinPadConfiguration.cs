/*
 * Describes the Datecs BluePad 50. It inherits the Datecs Serial and Bluetooth defaults and
 * manufacturer, and sets its type, its name and a Bulgaria-only country list.
 */
using System.Collections.Generic;
using Common.Enums;
using PinPadService.Enums;

namespace PinPadService.Models.DefaultConfigurations.DatecsPinPads
{
    internal class DatecsBluePad50DefaultPinPadConfiguration : DatecsStaticDefaultPinPadConfiguration
    {
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.DatecsBluePad50;

        public override string Name
        {
            get => "Datecs BluePad 50";
        }

        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums
        {
            get
            {
                // The list is filled on the first read only, and that instance is handed back on
                // every later read.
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
