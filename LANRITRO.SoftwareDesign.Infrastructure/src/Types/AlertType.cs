/*
 * Defines four named alert kinds as a SmartEnum, each pairing a name with an integer from 1 to 4,
 * and resolves an alert kind from its name.
 */
using Ardalis.SmartEnum;
using LANRITRO.SoftwareDesign.Infrastructure.Extensions;

namespace LANRITRO.SoftwareDesign.Infrastructure.Types
{
    public sealed class AlertType : SmartEnum<AlertType>
    {
        /// <summary>
        /// As constants, these values can serve as switch case labels, which the static readonly
        /// instances cannot.
        /// </summary>
        public const int DefaultValue = 1;
        public const int InfoValue = 2;
        public const int WarningValue = 3;
        public const int ErrorValue = 4;

        public AlertType(string name, int value)
            : base(name, value)
        {
        }

        /// <summary>
        /// Resolves a name such as "Warning" through the generic name-lookup extension.
        /// </summary>
        public static AlertType GetAlertTypeFromName(string name)
        {
            return typeof(AlertType).GetTypeFromNameExtension<AlertType>(name);
        }

        public static readonly AlertType Default = new AlertType("Default", DefaultValue);        
        public static readonly AlertType Info = new AlertType("Info", InfoValue);        
        public static readonly AlertType Warning = new AlertType("Warning", WarningValue);
        public static readonly AlertType Error = new AlertType("Error", ErrorValue);
    }
}
