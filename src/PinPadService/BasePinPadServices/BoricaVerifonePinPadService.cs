using System;
using Common.Interfaces;
using PinPadService.Models;

namespace PinPadService.BasePinPadServices
{
    /// <summary>
    /// Verifone Vx510/520/810 and Ingenico pin pads of Borica
    /// </summary>
    internal class BoricaVerifonePinPadService : BoricaPinPadService
    {
        public BoricaVerifonePinPadService(BasePinPadSettings pinPadSettings, ICommunicator pinPadCommunicator, Action<string, string[]> warningVisualizer)
            : base(pinPadSettings, pinPadCommunicator, warningVisualizer)
        {
        }
    }
}
