/*
 * Describes the Ingenico Desk/5000. It inherits the Ingenico manufacturer and the Serial and Lan
 * defaults from its base class, and sets its type, its display name and a Bulgaria-only country
 * list.
 */
using System.Collections.Generic;
using Common.Enums;
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models.DefaultConfigurations.IngenicoPinPads
{
    internal class IngenicoDesk5000DefaultPinPadConfiguration : IngenicoStaticDefaultPinPadConfigurations
    {
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.IngenicoDesk5000;

        public override string Name
        {
            get => "Ingenico Desk/5000";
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
