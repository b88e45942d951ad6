/*
 * Holds basic pin pad identity details (model, serial number, firmware and terminal ID) plus a
 * mode value of a struct type T, along with a text form of that mode. The strings start as empty
 * rather than null. They and the mode can only be set from within the assembly.
 */
namespace PinPadService.Models
{
    using Common.Helpers;

    using PinPadService.Interfaces;

    internal abstract class PinPadInfo<T> : IPinPadInfo
        where T : struct 
    {
        private string modelName = string.Empty;
        public string ModelName
        {
            get
            {
                return this.modelName;
            }

            // Assigns only when the value differs; with no other side effect, this acts the same
            // as a plain assignment.
            internal set
            {
                if (modelName != value)
                {
                    modelName = value;
                }
            }
        }

        private string serialNumber = string.Empty;
        public string SerialNumber
        {
            get
            {
                return this.serialNumber;
            }

            internal set
            {
                if (serialNumber != value)
                {
                    serialNumber = value;
                }
            }
        }

        private string firmwareVersion = string.Empty;
        public string FirmwareVersion
        {
            get
            {
                return firmwareVersion;
            }

            internal set
            {
                if (firmwareVersion != value)
                {
                    firmwareVersion = value;
                }
            }
        }

        private string terminalID = string.Empty;
        public string TerminalID
        {
            get
            {
                return terminalID;
            }

            internal set
            {
                if (terminalID != value)
                {
                    terminalID = value;
                }
            }
        }

        /// <summary>
        /// Starts as default(T) until InternalMode is set; Mode computes its text on every read
        /// through EnumHelper&lt;T&gt;.GetName rather than storing it.
        /// </summary>
        private T internalMode;
        public string Mode => EnumHelper<T>.GetName(InternalMode);
   
        internal T InternalMode 
        { 
            get
            {
                return internalMode;
            }

            set
            {
                // Equals is used because T is only known to be a struct, so the != operator is not
                // available for it.
                if (!internalMode.Equals(value))
                {
                    internalMode = value;
                }
            }
        }

    }
}
