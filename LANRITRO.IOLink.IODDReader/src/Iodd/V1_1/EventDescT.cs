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
[DataContract(Name = "EventDescT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class EventDescT
{
    private TextRefT _name;

    private TextRefT _description;

    private ushort _code;

    private EventDescTType _type;

    public EventDescT() {
        this._description = new TextRefT();
        this._name = new TextRefT();
    }

    [DataMember]
    public TextRefT Name {
        get {
            return this._name;
        }
        set {
            this._name = value;
        }
    }

    [DataMember]
    public TextRefT Description {
        get {
            return this._description;
        }
        set {
            this._description = value;
        }
    }

    [XmlAttribute]
    [DataMember]
    public ushort code {
        get {
            return this._code;
        }
        set {
            this._code = value;
        }
    }

    [XmlAttribute]
    [DataMember]
    public EventDescTType type {
        get {
            return this._type;
        }
        set {
            this._type = value;
        }
    }
}
