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
[DataContract(Name = "EventCollectionT", Namespace = "http://www.io-link.com/IODD/2010/10")]
public class EventCollectionT : CollectionT
{
    private List<StdEventRefT> _stdEventRef;

    private List<EventDescT> _event;

    public EventCollectionT() {
        this._event = new List<EventDescT>();
        this._stdEventRef = new List<StdEventRefT>();
    }

    [XmlElement("StdEventRef")]
    [DataMember]
    public List<StdEventRefT> StdEventRef {
        get {
            return this._stdEventRef;
        }
        set {
            this._stdEventRef = value;
        }
    }

    [XmlElement("Event")]
    [DataMember]
    public List<EventDescT> Event {
        get {
            return this._event;
        }
        set {
            this._event = value;
        }
    }
}
