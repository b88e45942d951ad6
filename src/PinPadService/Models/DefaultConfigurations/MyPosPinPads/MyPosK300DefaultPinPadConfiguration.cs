/*
 * Describes the MyPos K300. It inherits the MyPos manufacturer and the Serial and Lan defaults,
 * and sets its own type, its display name and a country list holding only Bulgaria.
 */
using System.Collections.Generic;
using Common.Enums;
using PinPadService.Enums;

namespace PinPadService.Models.DefaultConfigurations.MyPosPinPads
{
    internal class MyPosK300DefaultPinPadConfiguration : MyPosDefaultPinPadConfigurations    
    {
        public override SupportedPinPadsEnum PinPadType => SupportedPinPadsEnum.K300;

        public override string Name
        {
            get => "MyPos K300";
        }

        public override ICollection<SupportedCountriesEnum> SupportedCountryEnums
        {
            get
            {
                // The list is created once, on the first read, and reused afterwards, so later
                // reads see the same list.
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
