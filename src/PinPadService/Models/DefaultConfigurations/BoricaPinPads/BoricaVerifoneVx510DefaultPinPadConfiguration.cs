/*
 * Describes the Verifone VX 510 on Borica defaults. It inherits the Borica manufacturer and serial
 * settings, and sets its own type and name and a Bulgaria-only country list.
 */
using System.Collections.Generic;
using Common.Enums;
using PinPadService.Enums;

namespace PinPadService.Models.DefaultConfigurations.BoricaPinPads
{
    internal class BoricaVerifoneVx510DefaultPinPadConfiguration : BoricaStaticDefaultPinPadConfiguration
    {
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.VerifoneVx510;

        public override string Name
        {
            get => "Verifone VX 510";
        }

        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums
        {
            get
            {
                // The list is created on the first read only, and that same instance is returned
                // to every later caller of this object.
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
