/*
 * Adds a TryAdd extension to every XContainer, such as XDocument and XElement, taking any object.
 */
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using LANRITRO.Base;

namespace LANRITRO.UI
{
    public static class XContainerExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TryAdd(this XContainer contaier, object o)
        {
        }

    }
}
