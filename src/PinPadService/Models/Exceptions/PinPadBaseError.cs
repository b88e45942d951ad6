/*
 * Base for pin pad exceptions that carry a CommunicationResult and a list of state strings; the
 * message is always empty, and States is never null because a missing array becomes an empty one.
 */
namespace PinPadService.Models.Exceptions
{
    using System;

    using PinPadService.Enums;

    public abstract class PinPadBaseError : Exception
    {
        internal PinPadBaseError(CommunicationResult result, string[] states = null):this(result, states, null) { }

        internal PinPadBaseError(CommunicationResult result, string[] states, Exception innerException) : base(string.Empty, innerException)
        {
            this.Result = result;
            this.States = states ?? new string[0];
        }

        public CommunicationResult Result { get; private set; }

        public string[] States { get; private set; }
    }
}
