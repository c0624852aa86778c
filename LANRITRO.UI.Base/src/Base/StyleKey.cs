/*
 * Holds brush resource key names, each field's string equal to its own field name.
 */
using System.Runtime.CompilerServices;

namespace LANRITRO.UI.Base
{
    public class StyleKey
    {
        public static string ConnectedBrush = "ConnectedBrush";
        public static string DisconnectedBrush = "DisconnectedBrush";
        public static string ComDisconnectedBrush = "ComDisconnectedBrush";
    }
}
