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
[DataContract(Name = "StdErrorTypeRefT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class StdErrorTypeRefT
{
    private byte _code;

    private byte _additionalCode;

    public StdErrorTypeRefT() {
        this._code = ((byte)(128));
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
