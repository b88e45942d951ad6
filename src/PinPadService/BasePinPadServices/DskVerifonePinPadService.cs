/*
 * Service of DSK Bank's Verifone Vx520. It adds nothing to DskPinPadService and passes its
 * settings, connection and warning callback on.
 */
using System;
using Common.Interfaces;
using PinPadService.Models;

namespace PinPadService.BasePinPadServices
{
    /// <summary>
    /// Verifone Vx520 of DSK Bank
    /// </summary>
    internal class DskVerifonePinPadService : DskPinPadService
    {
        public DskVerifonePinPadService(BasePinPadSettings pinPadSettings, ICommunicator pinPadCommunicator, Action<string, string[]> warningVisualizer)
            : base(pinPadSettings, pinPadCommunicator, warningVisualizer)
        {
        }
    }
}
