using System;
using Common.Interfaces;
using PinPadService.Models;
using Common.Communicators;

namespace PinPadService.BasePinPadServices
{
    /// <summary>
    /// Datecs BluePad 50/55/55 Plus/5000 and BlueCash 50: the bank host is reached through a TCP socket
    /// </summary>
    internal class DatecsBluePadPinPadService : DatecsPinPadService
    {
        /// <summary>
        /// The base class leaves the host channel unset, so this socket is what ComputeResponse
        /// uses to relay the pin pad's host traffic.
        /// </summary>
        public DatecsBluePadPinPadService(BasePinPadSettings pinPadSettings, ICommunicator pinPadCommunicator, Action<string, string[]> warningVisualizer)
            : base(pinPadSettings, pinPadCommunicator, warningVisualizer)
        {
            this.boricaCommunicator = new SocketCommunicator();
        }
    }
}
