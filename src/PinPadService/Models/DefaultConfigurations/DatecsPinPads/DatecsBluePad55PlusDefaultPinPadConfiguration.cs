/*
 * Describes the Datecs BluePad 55 Plus. It inherits the Datecs manufacturer and its Serial and
 * Bluetooth defaults, and adds its type, its display name and a Bulgaria-only country list.
 */
using System.Collections.Generic;
using Common.Enums;
using PinPadService.Enums;

namespace PinPadService.Models.DefaultConfigurations.DatecsPinPads
{
    internal class DatecsBluePad55PlusDefaultPinPadConfiguration : DatecsStaticDefaultPinPadConfiguration
    {
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.DatecsBluePad55Plus;

        public override string Name
        {
            get => "Datecs BluePad 55 Plus";
        }

        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums
        {
            get
            {
                // The list is built lazily on the first read and reused afterwards, so later reads
                // see the same list.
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
