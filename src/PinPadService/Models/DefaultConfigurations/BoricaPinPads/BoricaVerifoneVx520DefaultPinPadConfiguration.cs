/*
 * Describes the Verifone VX 520 on Borica defaults. It inherits the manufacturer and serial map
 * from the Borica base, and supplies its type, its display name and a country list holding only
 * Bulgaria.
 */
using System.Collections.Generic;
using Common.Enums;
using PinPadService.Enums;
using PinPadService.Models.Manufacturer;

namespace PinPadService.Models.DefaultConfigurations.BoricaPinPads
{
    internal class BoricaVerifoneVx520DefaultPinPadConfiguration : BoricaStaticDefaultPinPadConfiguration
    {
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.VerifoneVx520;

        public override string Name
        {
            get => "Verifone VX 520";
        }

        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums
        {
            get
            {
                // The list is built lazily on the first read and then reused, so changes made
                // through it are seen by later reads.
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
