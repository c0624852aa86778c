using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Iodd.V1_1;

[Serializable]
[GeneratedCode("System.Xml", "4.7.3062.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.io-link.com/IODD/2010/10")]
[DataContract(Name = "MenuCollectionT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class MenuCollectionT : CollectionT
{
    private List<MenuT> _menu;

    public MenuCollectionT()
    {
        _menu = new List<MenuT>();
    }

    [XmlElement("Menu")]
    [DataMember]
    public List<MenuT> Menu
    {
        get
        {
            return _menu;
        }
        set
        {
            _menu = value;
        }
    }
}
