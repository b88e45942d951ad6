/*
 * Wraps the selected settings of the cash register, which the pin pad services read through
 * selectedSettings.
 */
using PinPadService.Interfaces;

namespace PinPadService.Models
{
    public class BasePinPadSettings
    {
        public BasePinPadSettings(ISelectedSettingsPinPad selectedSettings)
        {
            this.selectedSettings = selectedSettings;
        }

        public ISelectedSettingsPinPad selectedSettings { get; }
    }
}
