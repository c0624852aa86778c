using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Iodd.V1_1;

[Serializable]
[XmlInclude(typeof(UIMenuRefT))]
[GeneratedCode("System.Xml", "4.7.3062.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.io-link.com/IODD/2010/10")]
[DataContract(Name = "UIMenuRefSimpleT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class UIMenuRefSimpleT
{
    [XmlAttribute]
    [DataMember]
    public string menuId { get; set; }
}
