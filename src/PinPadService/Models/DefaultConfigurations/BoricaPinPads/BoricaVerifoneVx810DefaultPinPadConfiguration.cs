/*
 * Describes the Verifone VX 810 on Borica defaults. Manufacturer and serial settings come from the
 * Borica base, and this class adds its type, its name and a Bulgaria-only country list.
 */
using System.Collections.Generic;
using Common.Enums;
using PinPadService.Enums;

namespace PinPadService.Models.DefaultConfigurations.BoricaPinPads
{
    internal class BoricaVerifoneVx810DefaultPinPadConfiguration : BoricaStaticDefaultPinPadConfiguration
    {
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.VerifoneVx810;

        public override string Name
        {
            get => "Verifone VX 810";
        }

        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums
        {
            get
            {
                // The list is filled once, on the first read, and that same list is returned on
                // every later read of this instance.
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
