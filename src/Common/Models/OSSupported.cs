/*
 * Which operating systems a pin pad runs on, as four flags set once. The constructor is private,
 * so instances come only from the two static methods; OnlyWindows sets Windows alone.
 */
using Common.Interfaces;

namespace Common.Models
{
    public class OSSupported : ISupportedOS
    {
        private OSSupported(bool windows, bool linux, bool android, bool ios)
        {
            this.Windows = windows;
            this.Linux = linux;
            this.Android = android;
            this.IOS = ios;
        }

        public bool Windows { get; }
        public bool Linux { get; }
        public bool Android { get; }
        public bool IOS { get; }

        public static ISupportedOS InitProp(bool windows, bool linux, bool android, bool ios)
        {
            return new OSSupported(windows, linux, android, ios);
        }

        public static ISupportedOS OnlyWindows()
        {
            return new OSSupported(true, false, false, false);
        }
    }
}
