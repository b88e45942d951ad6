/*
 * Service of Raiffeisen Bank's Verifone Vx520. It adds nothing to RaiffeisenPinPadService and
 * passes its settings, connection and warning callback on.
 */
using System;
using Common.Interfaces;
using PinPadService.Models;

namespace PinPadService.BasePinPadServices
{
    /// <summary>
    /// Verifone Vx520 of Raiffeisen Bank
    /// </summary>
    internal class RaiffeisenVerifonePinPadService : RaiffeisenPinPadService
    {
        public RaiffeisenVerifonePinPadService(BasePinPadSettings pinPadSettings, ICommunicator pinPadCommunicator, Action<string, string[]> warningVisualizer)
            : base(pinPadSettings, pinPadCommunicator, warningVisualizer)
        {
        }
    }
}
