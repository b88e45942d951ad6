/*
 * Describes the Ingenico pin pad sold under the Borica defaults. It inherits the Borica
 * manufacturer and the 1200-baud serial settings, and adds its own pin pad type, display name and
 * a country list holding only Bulgaria.
 */
using System.Collections.Generic;
using Common.Enums;
using PinPadService.Enums;

namespace PinPadService.Models.DefaultConfigurations.BoricaPinPads
{
    internal class BoricaIngenicoDefaultPinPadConfiguration : BoricaStaticDefaultPinPadConfiguration
    {
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.Ingenico;

        public override string Name
        {
            get => "Ingenico";
        }

        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums
        {
            get
            {
                // The list is built on the first read and kept in the inherited field, so later
                // reads of the same instance return that same list.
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
