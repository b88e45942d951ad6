/*
 * A pin pad exception that RaiffeisenPinPadResponse.CreateInstance throws, with
 * CommunicationResult.Error, when a parsed response fails; it only passes its arguments to the
 * base.
 */
namespace PinPadService.Models.Exceptions
{
    using System;

    using PinPadService.Enums;

    public sealed class PinPadTransactionError : PinPadBaseError
    {
        public PinPadTransactionError(CommunicationResult result, string[] states = null):base(result, states) { }

        public PinPadTransactionError(CommunicationResult result, string[] states, Exception innerException):base(result, states, innerException) { }
    }
}
