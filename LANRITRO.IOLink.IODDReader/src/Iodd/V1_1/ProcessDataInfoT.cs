using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Iodd.V1_1;

[Serializable]
[XmlInclude(typeof(ProcessDataRecordItemInfoT))]
[XmlInclude(typeof(UIDataItemRefT))]
[XmlInclude(typeof(UIRecordItemRefT))]
[XmlInclude(typeof(UIVariableRefT))]
[GeneratedCode("System.Xml", "4.7.3062.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.io-link.com/IODD/2010/10")]
[DataContract(Name = "ProcessDataInfoT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class ProcessDataInfoT
{
    private System.Nullable<decimal> _gradient;
    
    private System.Nullable<decimal> _offset;
    
    private string _unitCode;
    
    private string _displayFormat;
    
    [XmlAttribute()]
    [DataMember]
    public decimal gradient {
        get {
            if ((this._gradient.HasValue == false)) {
                return decimal.Zero;
            }
            return this._gradient.Value;
        }
        set {
            this._gradient = value;
        }
    }
    
    public bool gradientSpecified {
        get {
            return this._gradient.HasValue;
        }
    }
    
    [XmlAttribute()]
    [DataMember]
    public decimal offset {
        get {
            if ((this._offset.HasValue == false)) {
                return decimal.Zero;
            }
            return this._offset.Value;
        }
        set {
            this._offset = value;
        }
    }
    
    public bool offsetSpecified {
        get {
            return this._offset.HasValue;
        }
    }
    
    [XmlAttribute(DataType="positiveInteger")]
    [DataMember]
    public string unitCode {
        get {
            return this._unitCode;
        }
        set {
            this._unitCode = value;
        }
    }
    
    [XmlAttribute()]
    [DataMember]
    public string displayFormat {
        get {
            return this._displayFormat;
        }
        set {
            this._displayFormat = value;
        }
    }
}
