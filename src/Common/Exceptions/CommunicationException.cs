/*
 * An exception carrying a communication status, whose name also becomes the message.
 */
using System;
using Common.Enums;

namespace Common.Exceptions
{
    public class CommunicationException : Exception
    {
        public CommunicationException(CommunicationStatusEnum status)
            : base(status.ToString())
        {
            this.Status = status;
        }

        public CommunicationStatusEnum Status { get; }
    }
}
