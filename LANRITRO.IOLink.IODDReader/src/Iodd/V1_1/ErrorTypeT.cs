using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Iodd.V1_1;

[Serializable]
[XmlInclude(typeof(ErrorType129T))]
[GeneratedCode("System.Xml", "4.7.3062.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.io-link.com/IODD/2010/10")]
[DataContract(Name = "ErrorTypeT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class ErrorTypeT
{
    private TextRefT _name;

    private TextRefT _description;

    private byte _code;

    private byte _additionalCode;

    public ErrorTypeT() {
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
    public byte code {
        get {
            return this._code;
        }
        set {
            this._code = value;
        }
    }

    [XmlAttribute]
    [DataMember]
    public byte additionalCode {
        get {
            return this._additionalCode;
        }
        set {
            this._additionalCode = value;
        }
    }
}
