namespace Iodd.V1_1;

using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
[System.Runtime.Serialization.DataContractAttribute(Name="MenuT", Namespace="http://www.io-link.com/IODD/2010/10")]
public class MenuT
{
    private TextRefT _name;
    private List<object> _items;
    private string _id;

    public MenuT()
    {
        _items = new List<object>();
        _name = new TextRefT();
    }
    
    [System.Runtime.Serialization.DataMemberAttribute()]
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
    
    [XmlElement("MenuRef", typeof(UIMenuRefT))]
    [XmlElement("RecordItemRef", typeof(UIRecordItemRefT))]
    [XmlElement("VariableRef", typeof(UIVariableRefT))]
    [System.Runtime.Serialization.DataMemberAttribute(Name="MenuRef")]
    public List<object> Items
    {
        get
        {
            return _items;
        }
        set
        {
            _items = value;
        }
    }

    [XmlAttribute]
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string id
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
        }
    }
}
