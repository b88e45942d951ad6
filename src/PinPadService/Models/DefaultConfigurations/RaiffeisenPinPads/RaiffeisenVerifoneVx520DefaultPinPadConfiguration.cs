/*
 * Describes the Raiffeisen Verifone VX 520 on top of RaiffeisenStaticDefaultPinPadConfiguration.
 * This class supplies only its pin pad type, its display name and a country list holding only
 * Bulgaria.
 */
using System.Collections.Generic;
using Common.Enums;
using PinPadService.Enums;

namespace PinPadService.Models.DefaultConfigurations.RaiffeisenPinPads
{
    internal class RaiffeisenVerifoneVx520DefaultPinPadConfiguration : RaiffeisenStaticDefaultPinPadConfiguration
    {
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.RaiffeisenVerifoneVx520;

        public override string Name
        {
            get => "Raiffeisen Verifone VX 520";
        }

        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums
        {
            get
            {
                // The list is built on the first read and kept, so every later read of this
                // instance returns that same list, including any entries a caller has added.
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
