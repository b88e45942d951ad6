/*
 * Describes the DSK Verifone VX 520. It inherits the DSK manufacturer and the 2400-baud serial
 * default, and adds its own type, its display name and a country list holding only Bulgaria.
 */
using System.Collections.Generic;
using Common.Enums;
using PinPadService.Enums;
using PinPadService.Models.Manufacturer;

namespace PinPadService.Models.DefaultConfigurations.DskPinPads
{
    internal class DskVerifoneVx520DefaultPinPadConfiguration : DskStaticDefaultPinPadConfiguration
    {
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.DskVerifoneVx520;

        public override string Name
        {
            get => "DSK Verifone VX 520";
        }

        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums
        {
            get
            {
                // The list is created only when the field is still null, so every later read of
                // this instance returns the same list.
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
