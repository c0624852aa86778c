using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Iodd.V1_1;

[Serializable]
[XmlInclude(typeof(UIRecordItemRefT))]
[XmlInclude(typeof(UIVariableRefT))]
[GeneratedCode("System.Xml", "4.7.3062.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.io-link.com/IODD/2010/10")]
[DataContract(Name = "UIDataItemRefT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public abstract class UIDataItemRefT : ProcessDataInfoT
{
    private ButtonT _button;
    private string _variableId;
    
    private System.Nullable<AccessRightsT> _accessRightRestriction;

    public UIDataItemRefT()
    {
        _button = new ButtonT();
    }
    
    [DataMember]
    public ButtonT Button
    {
        get
        {
            return _button;
        }
        set
        {
            _button = value;
        }
    }
    
    [XmlAttribute]
    [DataMember]
    public string variableId
    {
        get
        {
            return _variableId;
        }
        set
        {
            _variableId = value;
        }
    }
    
    [XmlAttribute]
    [DataMember]
    public AccessRightsT accessRightRestriction
    {
        get
        {
            if ((this._accessRightRestriction.HasValue == false))
            {
                return AccessRightsT.ro;
            }
            return this._accessRightRestriction.Value;
        }
        set
        {
            this._accessRightRestriction = value;
        }
    }
    
    public bool accessRightRestrictionSpecified
    {
        get
        {
            return this._accessRightRestriction.HasValue;
        }
    }
}
