using System;
using System.Collections.Generic;
using PinPadService.Interfaces;

namespace PinPadService.Helpers
{
    internal class PinPadsComparer : IComparer<IDefaultPinPadConfiguration>
    {
        /// <summary>
        /// Compares the specified pin pad configurations by its name
        /// </summary>
        /// <param name="pinPadX">The pin pad x.</param>
        /// <param name="pinPadY">The pin pad y.</param>
        public int Compare(IDefaultPinPadConfiguration pinPadX, IDefaultPinPadConfiguration pinPadY)
        {
            // A null configuration sorts before any non-null one, and two nulls compare equal.
            // Names use string.CompareTo.
            if (pinPadX == null || pinPadY == null)
            {
                return pinPadX == null ? (pinPadY == null ? 0 : -1) : 1;
            }
            else
                return pinPadX.Name.CompareTo(pinPadY.Name);
        }
    }
}
