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
[DataContract(Name = "VariableCollectionT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class VariableCollectionT : CollectionT
{
    private List<StdVariableRefT> _stdVariableRef;
    
    private AbstractVariableT _directParameterOverlay;

    private List<VariableCollectionTVariable> _variable;

    public VariableCollectionT() {
        this._variable = new List<VariableCollectionTVariable>();
        this._directParameterOverlay = new AbstractVariableT();
        this._stdVariableRef = new List<StdVariableRefT>();
    }

    [XmlElement("StdVariableRef")]
    [DataMember]
    public List<StdVariableRefT> StdVariableRef {
        get {
            return this._stdVariableRef;
        }
        set {
            this._stdVariableRef = value;
        }
    }

    [DataMember]
    public AbstractVariableT DirectParameterOverlay {
        get {
            return this._directParameterOverlay;
        }
        set {
            this._directParameterOverlay = value;
        }
    }

    [XmlElement("Variable")]
    [DataMember]
    public List<VariableCollectionTVariable> Variable {
        get {
            return this._variable;
        }
        set {
            this._variable = value;
        }
    }
}
