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
[DataContract(Name = "RecordItemInfoT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class RecordItemInfoT
{
    private byte _subindex;
    private string _defaultValue;
    private bool _modifiesOtherVariables;
    private bool _excludedFromDataStorage;

    public RecordItemInfoT()
    {
        _modifiesOtherVariables = false;
        _excludedFromDataStorage = false;
    }

    [XmlAttribute]
    [DataMember]
    public byte subindex
    {
        get
        {
            return _subindex;
        }
        set
        {
            _subindex = value;
        }
    }

    [XmlAttribute]
    [DataMember]
    public string defaultValue
    {
        get
        {
            return _defaultValue;
        }
        set
        {
            _defaultValue = value;
        }
    }

    [XmlAttribute]
    [DefaultValue(false)]
    [DataMember]
    public bool modifiesOtherVariables
    {
        get
        {
            return _modifiesOtherVariables;
        }
        set
        {
            _modifiesOtherVariables = value;
        }
    }

    [XmlAttribute]
    [DefaultValue(false)]
    [DataMember]
    public bool excludedFromDataStorage
    {
        get
        {
            return _excludedFromDataStorage;
        }
        set
        {
            _excludedFromDataStorage = value;
        }
    }
}
