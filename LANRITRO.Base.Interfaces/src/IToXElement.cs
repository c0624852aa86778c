/*
 * Declares three ToXElement overloads returning an XElement, optionally taking an index and an
 * existing XElement.
 */
using System.Xml.Linq;

namespace LANRITRO.Base.Interfaces
{
    public interface IToXElement
    {
        XElement ToXElement();
        XElement ToXElement(int index);
        XElement ToXElement(int index, XElement element);
    }
}
