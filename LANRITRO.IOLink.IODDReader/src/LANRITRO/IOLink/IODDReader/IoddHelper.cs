/*
 * Walks IODD menus and derives value limits from variable datatypes for an IDeviceDescription.
 * IoddKeys holds the role names that DeviceDescription.GetMenuSetOrNullByRole switches on.
 * AddMenusToList collects a menu and its referenced submenus, and GetAllVariableIdsOfMenus then
 * scans those menus for variable references that resolve. GetDefinedLengthOfValue gives the bit
 * length that GetLowerValue and GetUpperValue use when no range is declared.
 */
using Iodd.V1_1;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITRO.IOLink.IODDReader
{
    public class IoddKeys
    {
        public const string Observer = "Observer";
        public const string Maintenance = "Maintenance";
        public const string Specialist = "Specialist";
        public const string Error = "Error";
    }

    public static class IoddHelper
    {
        /// <summary>
        /// Depth first: the menu is added before its submenus, each tagged with the same top name;
        /// an id that resolves to no menu arrives as null and ends that branch. A submenu reached
        /// through two references is added twice.
        /// </summary>
        public static void AddMenusToList(IDeviceDescription iodd, List<Tuple<MenuT, string>> roleMenuSet, MenuT menu
            , string menuTopName)
        {
            if (menu != null)
            {
                roleMenuSet.Add(Tuple.Create(menu, menuTopName));
                foreach (UIMenuRefSimpleT menuRef in menu.Items.Where(m => m is UIMenuRefT))
                {
                    var subMenu = iodd.GetMenuOrNullByMenuId(menuRef?.menuId);
                    AddMenusToList(iodd, roleMenuSet, subMenu, menuTopName);
                }
            }
        }

        /// <summary>
        /// An id is added only if it resolves in the device or standard variables; an id referenced
        /// from several menus is added once per reference.
        /// </summary>
        public static void GetAllVariableIdsOfMenus(IDeviceDescription iodd, List<string> allObserveableVar, List<Tuple<MenuT, string>> MenuSet)
        {
            foreach (var menu in MenuSet)
            {
                foreach (var idMenu in menu.Item1.Items.Where(u => u is UIVariableRefT))
                {
                    if (iodd?.GetVariableOrNullById((idMenu as UIVariableRefT)?.variableId) != null)
                    {
                        allObserveableVar.Add((idMenu as UIVariableRefT)?.variableId);
                    }
                }
            }
        }

        /// <summary>
        /// Strings give fixedLength, integer types their bitLength, and other types -1. A missing
        /// length makes the nullable-to-int cast throw InvalidOperationException.
        /// </summary>
        public static int GetDefinedLengthOfValue(VariableT variable)
        {
            if (variable?.Item is StringT)
            {
                return (int)(variable?.Item as StringT)?.fixedLength!;
            }
            if (variable?.Item is IntegerT)
            {
                return (int)(variable?.Item as IntegerT)?.bitLength!;
            }
            if (variable?.Item is UIntegerT)
            {
                return (int)(variable?.Item as UIntegerT)?.bitLength!;
            }
            return -1;
        }

        /// <summary>
        /// Strings have no lower bound and give null; other unknown types give a plain new
        /// object().
        /// </summary>
        public static object GetLowerValue(VariableT variable, int length)
        {
            if (variable?.Item is StringT)
                return null;
            if (variable?.Item is IntegerT)
            {
                // The first range declared counts, also when enumerated values stand before it.
                var item = (variable?.Item as IntegerT)?.Items?.OfType<IntegerValueRangeT>().FirstOrDefault();

                if (item is IntegerValueRangeT)
                {
                    return (item as IntegerValueRangeT)?.lowerValue;
                }
                return MinValueOfInteger(length);
            }
            if (variable?.Item is UIntegerT)
            {
                var ui = variable?.Item as UIntegerT;
                var item = ui?.Items?.OfType<UIntegerValueRangeT>().FirstOrDefault();

                if (item is UIntegerValueRangeT)
                {
                    return (item as UIntegerValueRangeT)?.lowerValue;
                }
                return MinValueOfUInteger(length);
            }
            return new object();
        }

        /// <summary>
        /// Mirrors GetLowerValue: a declared range gives upperValue, otherwise the maximum for the
        /// bit length is used.
        /// </summary>
        public static object GetUpperValue(VariableT variable, int length)
        {
            if (variable?.Item is StringT)
                return null;
            if (variable?.Item is IntegerT)
            {
                var item = (variable?.Item as IntegerT)?.Items?.OfType<IntegerValueRangeT>().FirstOrDefault();

                if (item is IntegerValueRangeT)
                {
                    return (item as IntegerValueRangeT)?.upperValue;
                }
                return MaxValueOfInteger(length);
            }
            if (variable?.Item is UIntegerT)
            {
                var ui = variable?.Item as UIntegerT;
                var item = ui?.Items?.OfType<UIntegerValueRangeT>().FirstOrDefault();

                if (item is UIntegerValueRangeT)
                {
                    return (item as UIntegerValueRangeT)?.upperValue;
                }
                return MaxValueOfUInteger(length);
            }
            return new object();
        }

        public static object MinValueOfUInteger(int length)
        {
            return MinMaxValueOfUInteger(true, length);
        }

        public static object MinValueOfInteger(int length)
        {
            return MinMaxValueOfInteger(true, length);
        }
        public static object MaxValueOfUInteger(int length)
        {
            return MinMaxValueOfUInteger(false, length);
        }

        public static object MaxValueOfInteger(int length)
        {
            return MinMaxValueOfInteger(false, length);
        }
        /// <summary>
        /// Buckets by bit length: up to 8 uses byte, 9–16 ushort, 17–32 uint, and above that ulong.
        /// For example, length 12 gives a maximum of 65535. Every result is boxed as ulong, and a
        /// length of -1 or 0 falls into the byte bucket.
        /// </summary>
        public static object MinMaxValueOfUInteger(bool ismin, int length)
        {
            if (length > 8)
            {
                if (length > 16)
                {
                    if (length > 32)
                    {
                        return ismin ? UInt64.MinValue : UInt64.MaxValue;
                    }
                    else
                    {
                        return ismin ? (ulong)UInt32.MinValue : UInt32.MaxValue;
                    }
                }
                else
                {
                    return ismin ? (ulong)UInt16.MinValue : UInt16.MaxValue;
                }
            }
            else
            {
                return ismin ? (ulong)byte.MinValue : byte.MaxValue;
            }
        }

        /// <summary>
        /// Signed counterpart with the same buckets, boxed as long. For example, length 12 gives
        /// -32768 to 32767, and a length up to 8 gives -128 to 127.
        /// </summary>
        public static object MinMaxValueOfInteger(bool ismin, int length)
        {
            if (length > 8)
            {
                if (length > 16)
                {
                    if (length > 32)
                    {
                        return ismin ? Int64.MinValue : Int64.MaxValue;
                    }
                    else
                    {
                        return ismin ? (long)Int32.MinValue : Int32.MaxValue;
                    }
                }
                else
                {
                    return ismin ? (long)Int16.MinValue : Int16.MaxValue;
                }
            }
            else
            {
                return ismin ? (long)sbyte.MinValue : sbyte.MaxValue;
            }
        }
    }
}
