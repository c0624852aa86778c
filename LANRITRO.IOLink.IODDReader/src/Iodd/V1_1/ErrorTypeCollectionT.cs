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
[DataContract(Name = "ErrorTypeCollectionT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class ErrorTypeCollectionT : CollectionT
{
    private List<StdErrorTypeRefT> _stdErrorTypeRef;

    private List<ErrorType129T> _errorType;

    public ErrorTypeCollectionT() {
        this._errorType = new List<ErrorType129T>();
        this._stdErrorTypeRef = new List<StdErrorTypeRefT>();
    }
    
    [XmlElement("StdErrorTypeRef")]
    [DataMember]
    public List<StdErrorTypeRefT> StdErrorTypeRef {
        get {
            return this._stdErrorTypeRef;
        }
        set {
            this._stdErrorTypeRef = value;
        }
    }
    
    [XmlElement("ErrorType")]
    [DataMember]
    public List<ErrorType129T> ErrorType {
        get {
            return this._errorType;
        }
        set {
            this._errorType = value;
        }
    }
}
