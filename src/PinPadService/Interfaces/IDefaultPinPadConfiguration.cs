/*
 * Read-only description of a pin pad model: platform, type, maker, Bluetooth, LAN and serial
 * flags, a configuration for each communication kind, and the supported countries. The interface
 * does not tie the flags to the dictionary keys.
 */
using Common.Enums;
using Common.Interfaces;
using System.Collections.Generic;
using PinPadService.Enums;

namespace PinPadService.Interfaces
{
    public interface IDefaultPinPadConfiguration
    {
        ISupportedOS OSPlatform { get; }
        SupportedPinPadsEnum PinPadType { get; }
        string Name { get; }
        IPinPadManufacturer МanufacturerInfo { get; }
        bool IsBluetooth { get; }
        bool IsLan { get; }
        bool IsSerial { get; }
        IDictionary<SupportedCommunicationEnum,IConfiguration> SupportedCommunication { get; }
        ICollection<SupportedCountriesEnum> SupportedCountryEnums { get; }
    }
}
