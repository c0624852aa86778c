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
[DataContract(Name = "ButtonT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class ButtonT
{
    private TextRefT _description;
    private TextRefT _actionStartedMessage;
    private string _buttonValue;

    public ButtonT() {
        _actionStartedMessage = new TextRefT();
        _description = new TextRefT();
    }

    [DataMember]
    public TextRefT Description
    {
        get
        {
            return _description;
        }
        set
        {
            _description = value;
        }
    }
    
    [DataMember]
    public TextRefT ActionStartedMessage
    {
        get
        {
            return _actionStartedMessage;
        }
        set
        {
            _actionStartedMessage = value;
        }
    }
    
    [XmlAttribute]
    [DataMember]
    public string buttonValue
    {
        get
        {
            return _buttonValue;
        }
        set
        {
            _buttonValue = value;
        }
    }
}
