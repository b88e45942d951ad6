/*
 * Describes the Datecs BluePad 55 on the Datecs base defaults. Unlike its sibling Datecs models,
 * it lists three countries: Bulgaria, GreceRight and GreceLeft.
 */
using System.Collections.Generic;
using Common.Enums;
using PinPadService.Enums;

namespace PinPadService.Models.DefaultConfigurations.DatecsPinPads
{
    internal class DatecsBluePad55DefaultPinPadConfiguration : DatecsStaticDefaultPinPadConfiguration
    {
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.DatecsBluePad55;

        public override string Name
        {
            get => "Datecs BluePad 55";
        }

        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums
        {
            get
            {
                // The list is created once, on the first read, with all three entries in this
                // order. Later reads return that same list, so any caller edits persist.
                if (supportedcountryEnums == null)
                {
                    supportedcountryEnums = new List<SupportedCountriesEnum>()
                    {
                         SupportedCountriesEnum.Bulgaria,
                         SupportedCountriesEnum.GreceRight,
                         SupportedCountriesEnum.GreceLeft
                    };
                }
                return supportedcountryEnums;
            }
        }
    }
}
