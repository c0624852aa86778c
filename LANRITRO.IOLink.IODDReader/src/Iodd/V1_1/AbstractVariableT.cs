using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Iodd.V1_1;

[Serializable]
[XmlInclude(typeof(VariableT))]
[GeneratedCode("System.Xml", "4.7.3062.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.io-link.com/IODD/2010/10")]
[DataContract(Name = "AbstractVariableT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class AbstractVariableT : DataItemT
{
    private List<RecordItemInfoT> _recordItemInfo;
    private TextRefT _name;
    private TextRefT _description;
    private AccessRightsT _accessRights;
    private bool _dynamic;
    private bool _modifiesOtherVariables;
    private bool _excludedFromDataStorage;

    public AbstractVariableT()
    {
        _description = new TextRefT();
        _name = new TextRefT();
        _recordItemInfo = new List<RecordItemInfoT>();
        _dynamic = false;
        _modifiesOtherVariables = false;
        _excludedFromDataStorage = false;
    }

    [XmlElement("RecordItemInfo")]
    [DataMember]
    public List<RecordItemInfoT> RecordItemInfo
    {
        get
        {
            return _recordItemInfo;
        }
        set
        {
            _recordItemInfo = value;
        }
    }

    [DataMember]
    public TextRefT Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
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

    [XmlAttribute]
    [DataMember]
    public AccessRightsT accessRights
    {
        get
        {
            return _accessRights;
        }
        set
        {
            _accessRights = value;
        }
    }

    [XmlAttribute]
    [DefaultValue(false)]
    [DataMember]
    public bool dynamic
    {
        get
        {
            return _dynamic;
        }
        set
        {
            _dynamic = value;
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
