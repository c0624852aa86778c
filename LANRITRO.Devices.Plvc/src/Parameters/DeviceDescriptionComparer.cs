/*
 * Orders device rows by terminal strip, then by numeric pin assignment, then by name. It moves on
 * to the next key only when the previous one gives 0.
 */
using System;
using System.Collections.Generic;

namespace LANRITRO.Devices.Plvc.Parameters
{
    public class DeviceDescriptionComparer : IComparer<DeviceDescription>
    {
        public int Compare(DeviceDescription x, DeviceDescription y)
        {
            var ret = CompareTerminalStrip(x, y);
            if (ret != 0)
            {
                return ret;
            }

            ret = ComparePinAssignment(x, y);
            if (ret != 0)
            {
                return ret;
            }

            ret = CompareName(x, y);
            if (ret != 0)
            {
                return ret;
            }

            return 0;
        }
        /// <summary>
        /// Compares trimmed, lower-cased names, so " K1" and "k1" are equal. If either name is
        /// empty after trimming, the pair counts as equal. Both names must be non-null, since Trim
        /// is called on them.
        /// </summary>
        private int CompareName(DeviceDescription x, DeviceDescription y)
        {
            string serializedX = x.Name.Trim().ToLower();
            string serializedY = y.Name.Trim().ToLower();

            if (serializedX.Length == 0)
            {
                return 0;
            }
            if (serializedY.Length == 0)
            {
                return 0;
            }

            return serializedX.CompareTo(serializedY);
        }
        /// <summary>
        /// Same rule as CompareName, applied to the terminal strip.
        /// </summary>
        private int CompareTerminalStrip(DeviceDescription x, DeviceDescription y)
        {
            string serializedX = x.TerminalStrip.Trim().ToLower();
            string serializedY = y.TerminalStrip.Trim().ToLower();

            if (serializedX.Length == 0)
            {
                return 0;
            }
            if (serializedY.Length == 0)
            {
                return 0;
            }

            return serializedX.CompareTo(serializedY);
        }
        /// <summary>
        /// Compares pin assignments as numbers, so "9" sorts before "10". If either one is null or
        /// not an integer, the pair counts as equal here and the name decides.
        /// </summary>
        private int ComparePinAssignment(DeviceDescription x, DeviceDescription y)
        {
            if (Int32.TryParse(x.PinAssignment, out int xPinAssignment) == false)
            {
                return 0;
            }
            if (Int32.TryParse(y.PinAssignment, out int yPinAssignment) == false)
            {
                return 0;
            }

            return xPinAssignment.CompareTo(yPinAssignment);
        }
        /// <summary>
        /// Compares pins as numbers, with the same fallback to 0 when either pin is null or not an
        /// integer.
        /// </summary>
        private int ComparePin(DeviceDescription x, DeviceDescription y)
        {
            if (Int32.TryParse(x.Pin, out int xPin) == false)
            {
                return 0;
            }
            if (Int32.TryParse(y.Pin, out int yPin) == false)
            {
                return 0;
            }

            return xPin.CompareTo(yPin);
        }
    }
}
