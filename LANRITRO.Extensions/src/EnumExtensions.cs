using System;
using System.Linq;

namespace LANRITRO.Extensions
{
    /// <summary>
    /// provides Extensions for Enums
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// get the (specified) name of a enum field (definition)
        /// </summary>
        /// <param name="value">the concerning enum</param>
        /// <returns>the string of the enum</returns>
        /// <exception cref="ArgumentException"/>
        public static string GetDescription(this Enum value)
        {
            // ToString yields a field name only for a single defined value; combined flags or
            // undefined numbers find no field.
            var field = value.GetType().GetField(value.ToString());
            if (field == null)
                throw new ArgumentException("given enum is not valid");
            // DescriptionAttribute allows only one instance per field, so SingleOrDefault sees at
            // most one.
            var attributes = field.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false).Cast<System.ComponentModel.DescriptionAttribute>().SingleOrDefault();
            // Without a description the enum name is used.
            return attributes != null ? attributes.Description : value.GetName();
        }

        /// <summary>
        /// gets the name of an enum item
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetName(this Enum value) => Enum.GetName(value.GetType(), value);

        /// <summary>
        /// determines wether the value of the enum can be found dynamically
        /// NOTE:    yields false if the enum has no Defined value for all set flags
        ///          e.g. MyEnum(1)=Red, MyEnum(2)=White => Pink=Red|White !IsDefined
        /// </summary>
        /// <param name="value">the Enum itself</param>
        /// <returns>true if the enum has a nameable state</returns>
        public static bool IsDefined(this Enum value) => Enum.IsDefined(value.GetType(), value);

        /// <summary>
        /// checks wether the given flag is set within an enum flags variable
        /// </summary>
        /// <param name="value"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"/>
        /// <exception cref="InvalidOperationException"/>
        [CLSCompliant(false)]
        public static bool Has<T>(this T value, T flag)
            where T : struct, IComparable, IFormattable, IConvertible
        {
            Type type = typeof(T);
            // The constraints also admit plain numeric structs such as int, so the enum
            // requirement is checked at run time.
            if (!type.IsEnum)
                throw new ArgumentException("type needs to be enum");
            // The bit test is only accepted for enums marked with FlagsAttribute.
            if (type.GetCustomAttributes(typeof(FlagsAttribute), false).Length == 0)
                throw new InvalidOperationException("given enum is not using FlagsAttribute");
            // ulong is handled apart because its values above long.MaxValue do not fit
            // Convert.ToInt64. All other underlying types fit in long. e.g. value 0b0110 with flag
            // 0b0100 gives true; a flag of 0 always gives true.
            return Enum.GetUnderlyingType(value.GetType()) == typeof(ulong)
                ? (Convert.ToUInt64(value) & Convert.ToUInt64(flag)) == Convert.ToUInt64(flag)
                : (Convert.ToInt64(value) & Convert.ToInt64(flag)) == Convert.ToInt64(flag);
        }
    }
}
