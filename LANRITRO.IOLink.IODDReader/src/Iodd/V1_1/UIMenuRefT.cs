using System;
using System.CodeDom.Compiler;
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
[DataContract(Name = "UIMenuRefT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class UIMenuRefT: UIMenuRefSimpleT
{
    private ConditionT _condition;
    
    public UIMenuRefT()
    {
        _condition = new ConditionT();
    }
    
    [DataMember]
    public ConditionT Condition {
        get => _condition;
        set => _condition = value;
    }    
}
