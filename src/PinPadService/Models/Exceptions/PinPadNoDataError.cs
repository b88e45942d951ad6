/*
 * A pin pad exception subtype with no members of its own; it only passes the result, the states
 * and an optional inner exception to PinPadBaseError.
 */
namespace PinPadService.Models.Exceptions
{
    using System;

    using PinPadService.Enums;

    public sealed class PinPadNoDataError : PinPadBaseError
    {
        public PinPadNoDataError(CommunicationResult result, string[] states = null) : base(result, states) { }

        public PinPadNoDataError(CommunicationResult result, string[] states, Exception innerException) : base(result, states, innerException) { }
    }
}
