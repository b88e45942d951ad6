/*
 * Each derived class names its pin pad type, name, manufacturer, countries and the ways the device
 * can be reached. The Is* flags are read from the keys of SupportedCommunication.
 */
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using Common.Models;
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadServiceStandart.Models.DefaultConfigurations
{
    internal abstract class DefaultPinPadConfiguration : IDefaultPinPadConfiguration
    {
        protected IDictionary<SupportedCommunicationEnum, IConfiguration> supportedCommunication;
        protected ICollection<SupportedCountriesEnum> supportedcountryEnums;

        /// <summary>
        /// Unless a device overrides this, all four flags passed to OSSupported.InitProp are true.
        /// </summary>
        public virtual ISupportedOS OSPlatform => OSSupported.InitProp(true, true, true, true);
        public abstract SupportedPinPadsEnum PinPadType { get; }
        public abstract string Name { get; }
        public abstract IPinPadManufacturer МanufacturerInfo { get; }
        public abstract IDictionary<SupportedCommunicationEnum, IConfiguration> SupportedCommunication { get; }
        public abstract ICollection<SupportedCountriesEnum> SupportedCountryEnums { get; }

        /// <summary>
        /// Each flag reads the abstract property on every call, so it follows whatever the derived
        /// class returns at that moment.
        /// </summary>
        public bool IsBluetooth => SupportedCommunication.ContainsKey(SupportedCommunicationEnum.Bluetooth);
        public bool IsLan => SupportedCommunication.ContainsKey(SupportedCommunicationEnum.Lan);
        public bool IsSerial => SupportedCommunication.ContainsKey(SupportedCommunicationEnum.Serial);
    }
}
