namespace Iodd.V1_1;

using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
[GeneratedCode("System.Xml", "4.7.3062.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.io-link.com/IODD/2010/10")]
[DataContract(Name = "StdVariableRefT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class StdVariableRefT : StdDataItemRefT
{
    private List<StdRecordItemRefT> _stdRecordItemRef;

    private string _id;

    private System.Nullable<byte> _fixedLengthRestriction;

    private bool _excludedFromDataStorage;

    public StdVariableRefT()
    {
        this._stdRecordItemRef = new List<StdRecordItemRefT>();
        this._excludedFromDataStorage = false;
    }

    public StdVariableRefT(string stdVariableID) : this()
    {
        this.id = stdVariableID;
    }

    public StdVariableRefT(string stdVariableID, string defaultVal) : this(stdVariableID)
    {
        this.defaultValue = defaultVal;
    }

    public StdVariableRefT(string stdVariableID, byte subindex, string defaultVal) : this(stdVariableID)
    {
        StdRecordItemRefT recordItem = new StdRecordItemRefT();
        recordItem.subindex = subindex;
        recordItem.defaultValue = defaultVal;
        this.StdRecordItemRef.Add(recordItem);
    }

    [XmlElement("StdRecordItemRef")]
    [DataMember]
    public List<StdRecordItemRefT> StdRecordItemRef {
        get {
            return this._stdRecordItemRef;
        }
        set {
            this._stdRecordItemRef = value;
        }
    }

    [XmlAttribute]
    [DataMember]
    public string id {
        get {
            return this._id;
        }
        set {
            this._id = value;
        }
    }

    [XmlAttribute]
    [DataMember]
    public byte fixedLengthRestriction {
        get {
            if ((this._fixedLengthRestriction.HasValue == false)) {
                return ((byte)(0));
            }
            return this._fixedLengthRestriction.Value;
        }
        set {
            this._fixedLengthRestriction = value;
        }
    }

    public bool fixedLengthRestrictionSpecified {
        get {
            return this._fixedLengthRestriction.HasValue;
        }
    }

    [XmlAttribute]
    [DefaultValue(false)]
    [DataMember]
    public bool excludedFromDataStorage {
        get {
            return this._excludedFromDataStorage;
        }
        set {
            this._excludedFromDataStorage = value;
        }
    }
}
