namespace Iodd.V1_1
{
    using System.Xml.Serialization;
    using System.Collections.Generic;
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StdRecordItemRefT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StdVariableRefT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StdDataItemRefT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public abstract partial class StdDataItemRefT {
        
        private System.Collections.Generic.List<object> _items;
        
        private string _defaultValue;
        
        public StdDataItemRefT() {
            this._items = new System.Collections.Generic.List<object>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SingleValue", typeof(StdDataItemRefTSingleValue))]
        [System.Xml.Serialization.XmlElementAttribute("StdSingleValueRef", typeof(StdSingleValueRefT))]
        [System.Xml.Serialization.XmlElementAttribute("ValueRange", typeof(StdDataItemRefTValueRange))]
        [System.Runtime.Serialization.DataMemberAttribute(Name="SingleValue")]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string defaultValue {
            get {
                return this._defaultValue;
            }
            set {
                this._defaultValue = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StdDataItemRefTSingleValue", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class StdDataItemRefTSingleValue : SingleValueT {
        
        private string _value;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string value {
            get {
                return this._value;
            }
            set {
                this._value = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StdSingleValueRefT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class StdSingleValueRefT {
        
        private string _value;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string value {
            get {
                return this._value;
            }
            set {
                this._value = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StdDataItemRefTValueRange", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class StdDataItemRefTValueRange : ValueRangeT {
        
        private string _lowerValue;
        
        private string _upperValue;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string lowerValue {
            get {
                return this._lowerValue;
            }
            set {
                this._lowerValue = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string upperValue {
            get {
                return this._upperValue;
            }
            set {
                this._upperValue = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VariableCollectionTVariable", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class VariableCollectionTVariable : VariableT {
        
        private string _defaultValue;
        
        public VariableCollectionTVariable() {
        }
        
        public VariableCollectionTVariable(string variableID) {
            this.id = variableID;
        }
        
        public VariableCollectionTVariable(string variableID, bool read, bool write, ushort variableIndex, object variableType, string nameTextID, string descriptionTextID) : 
                this(variableID) {
            if (((read 
                        && write) 
                        == true)) {
                this.accessRights = AccessRightsT.rw;
            }
            else {
                if ((read == true)) {
                    this.accessRights = AccessRightsT.ro;
                }
                else {
                    this.accessRights = AccessRightsT.wo;
                }
            }
            this.index = variableIndex;
            this.Name.textId = nameTextID;
            this.Description.textId = descriptionTextID;
            this.Item = variableType;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string defaultValue {
            get {
                return this._defaultValue;
            }
            set {
                this._defaultValue = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DatatypeCollectionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class DatatypeCollectionT : CollectionT {
        
        private System.Collections.Generic.List<DatatypeT> _datatype;
        
        public DatatypeCollectionT() {
            this._datatype = new System.Collections.Generic.List<DatatypeT>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Datatype")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<DatatypeT> Datatype {
            get {
                return this._datatype;
            }
            set {
                this._datatype = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ExternalTextCollectionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class ExternalTextCollectionT : CollectionT {
        
        private PrimaryLanguageT _primaryLanguage;
        
        private System.Collections.Generic.List<LanguageT> _language;
        
        public ExternalTextCollectionT() {
            this._language = new System.Collections.Generic.List<LanguageT>();
            this._primaryLanguage = new PrimaryLanguageT();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PrimaryLanguageT PrimaryLanguage {
            get {
                return this._primaryLanguage;
            }
            set {
                this._primaryLanguage = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Language")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<LanguageT> Language {
            get {
                return this._language;
            }
            set {
                this._language = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceFunctionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class DeviceFunctionT {
        
        private FeaturesT _features;
        
        private DatatypeCollectionT _datatypeCollection;
        
        private VariableCollectionT _variableCollection;
        
        private ProcessDataCollectionT _processDataCollection;
        
        private ErrorTypeCollectionT _errorTypeCollection;
        
        private EventCollectionT _eventCollection;
        
        private UserInterfaceT _userInterface;
        
        public DeviceFunctionT() {
            this._userInterface = new UserInterfaceT();
            this._eventCollection = new EventCollectionT();
            this._errorTypeCollection = new ErrorTypeCollectionT();
            this._processDataCollection = new ProcessDataCollectionT();
            this._variableCollection = new VariableCollectionT();
            this._datatypeCollection = new DatatypeCollectionT();
            this._features = new FeaturesT();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FeaturesT Features {
            get {
                return this._features;
            }
            set {
                this._features = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DatatypeCollectionT DatatypeCollection {
            get {
                return this._datatypeCollection;
            }
            set {
                this._datatypeCollection = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VariableCollectionT VariableCollection {
            get {
                return this._variableCollection;
            }
            set {
                this._variableCollection = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ProcessDataCollectionT ProcessDataCollection {
            get {
                return this._processDataCollection;
            }
            set {
                this._processDataCollection = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ErrorTypeCollectionT ErrorTypeCollection {
            get {
                return this._errorTypeCollection;
            }
            set {
                this._errorTypeCollection = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EventCollectionT EventCollection {
            get {
                return this._eventCollection;
            }
            set {
                this._eventCollection = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public UserInterfaceT UserInterface {
            get {
                return this._userInterface;
            }
            set {
                this._userInterface = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FeaturesT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class FeaturesT {
        
        private SupportedAccessLocksT _supportedAccessLocks;
        
        private bool _blockParameter;
        
        private bool _dataStorage;
        
        private System.Collections.Generic.List<ushort> _profileCharacteristic;
        
        public FeaturesT() {
            this._profileCharacteristic = new System.Collections.Generic.List<ushort>();
            this._supportedAccessLocks = new SupportedAccessLocksT();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SupportedAccessLocksT SupportedAccessLocks {
            get {
                return this._supportedAccessLocks;
            }
            set {
                this._supportedAccessLocks = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool blockParameter {
            get {
                return this._blockParameter;
            }
            set {
                this._blockParameter = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool dataStorage {
            get {
                return this._dataStorage;
            }
            set {
                this._dataStorage = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ushort> profileCharacteristic {
            get {
                return this._profileCharacteristic;
            }
            set {
                this._profileCharacteristic = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SupportedAccessLocksT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class SupportedAccessLocksT {
        
        private bool _parameter;
        
        private bool _dataStorage;
        
        private bool _localParameterization;
        
        private bool _localUserInterface;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool parameter {
            get {
                return this._parameter;
            }
            set {
                this._parameter = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool dataStorage {
            get {
                return this._dataStorage;
            }
            set {
                this._dataStorage = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool localParameterization {
            get {
                return this._localParameterization;
            }
            set {
                this._localParameterization = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool localUserInterface {
            get {
                return this._localUserInterface;
            }
            set {
                this._localUserInterface = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UserInterfaceT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class UserInterfaceT {
        
        private System.Collections.Generic.List<ProcessDataRefT> _processDataRefCollection;
        
        private MenuCollectionT _menuCollection;
        
        private MenuSetT _observerRoleMenuSet;
        
        private MenuSetT _maintenanceRoleMenuSet;
        
        private MenuSetT _specialistRoleMenuSet;
        
        public UserInterfaceT() {
            this._specialistRoleMenuSet = new MenuSetT();
            this._maintenanceRoleMenuSet = new MenuSetT();
            this._observerRoleMenuSet = new MenuSetT();
            this._menuCollection = new MenuCollectionT();
            this._processDataRefCollection = new System.Collections.Generic.List<ProcessDataRefT>();
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ProcessDataRef", IsNullable=false)]
        [System.Runtime.Serialization.DataMemberAttribute(Name="ProcessDataRef")]
        public System.Collections.Generic.List<ProcessDataRefT> ProcessDataRefCollection {
            get {
                return this._processDataRefCollection;
            }
            set {
                this._processDataRefCollection = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MenuCollectionT MenuCollection {
            get {
                return this._menuCollection;
            }
            set {
                this._menuCollection = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MenuSetT ObserverRoleMenuSet {
            get {
                return this._observerRoleMenuSet;
            }
            set {
                this._observerRoleMenuSet = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MenuSetT MaintenanceRoleMenuSet {
            get {
                return this._maintenanceRoleMenuSet;
            }
            set {
                this._maintenanceRoleMenuSet = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MenuSetT SpecialistRoleMenuSet {
            get {
                return this._specialistRoleMenuSet;
            }
            set {
                this._specialistRoleMenuSet = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessDataRefT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class ProcessDataRefT {
        
        private System.Collections.Generic.List<ProcessDataInfoT> _items;
        
        private string _processDataId;
        
        public ProcessDataRefT() {
            this._items = new System.Collections.Generic.List<ProcessDataInfoT>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProcessDataInfo", typeof(ProcessDataInfoT))]
        [System.Xml.Serialization.XmlElementAttribute("ProcessDataRecordItemInfo", typeof(ProcessDataRecordItemInfoT))]
        [System.Runtime.Serialization.DataMemberAttribute(Name="ProcessDataInfo")]
        public System.Collections.Generic.List<ProcessDataInfoT> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string processDataId {
            get {
                return this._processDataId;
            }
            set {
                this._processDataId = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MenuSetT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class MenuSetT {
        
        private UIMenuRefSimpleT _identificationMenu;
        
        private UIMenuRefSimpleT _parameterMenu;
        
        private UIMenuRefSimpleT _observationMenu;
        
        private UIMenuRefSimpleT _diagnosisMenu;
        
        public MenuSetT() {
            this._diagnosisMenu = new UIMenuRefSimpleT();
            this._observationMenu = new UIMenuRefSimpleT();
            this._parameterMenu = new UIMenuRefSimpleT();
            this._identificationMenu = new UIMenuRefSimpleT();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public UIMenuRefSimpleT IdentificationMenu {
            get {
                return this._identificationMenu;
            }
            set {
                this._identificationMenu = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public UIMenuRefSimpleT ParameterMenu {
            get {
                return this._parameterMenu;
            }
            set {
                this._parameterMenu = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public UIMenuRefSimpleT ObservationMenu {
            get {
                return this._observationMenu;
            }
            set {
                this._observationMenu = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public UIMenuRefSimpleT DiagnosisMenu {
            get {
                return this._diagnosisMenu;
            }
            set {
                this._diagnosisMenu = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IOLinkCommNetworkProfileT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CommNetworkProfileT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public abstract partial class CommNetworkProfileT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IOLinkCommNetworkProfileT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class IOLinkCommNetworkProfileT : CommNetworkProfileT {
        
        private IOLinkTransportLayersT _transportLayers;
        
        private IOLinkTestT _test;
        
        private string _iolinkRevision;
        
        private System.Nullable<IOLinkCommNetworkProfileTCompatibleWith> _compatibleWith;
        
        public IOLinkCommNetworkProfileT() {
            this._test = new IOLinkTestT();
            this._transportLayers = new IOLinkTransportLayersT();
            this._iolinkRevision = "V1.1";
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IOLinkTransportLayersT TransportLayers {
            get {
                return this._transportLayers;
            }
            set {
                this._transportLayers = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IOLinkTestT Test {
            get {
                return this._test;
            }
            set {
                this._test = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string iolinkRevision {
            get {
                return this._iolinkRevision;
            }
            set {
                this._iolinkRevision = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IOLinkCommNetworkProfileTCompatibleWith compatibleWith {
            get {
                return this._compatibleWith.GetValueOrDefault();
            }
            set {
                this._compatibleWith = value;
            }
        }
        
        public bool compatibleWithSpecified {
            get {
                return this._compatibleWith.HasValue;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IOLinkTransportLayersT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class IOLinkTransportLayersT {
        
        private IOLinkPhysicalLayerT _physicalLayer;
        
        public IOLinkTransportLayersT() {
            this._physicalLayer = new IOLinkPhysicalLayerT();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IOLinkPhysicalLayerT PhysicalLayer {
            get {
                return this._physicalLayer;
            }
            set {
                this._physicalLayer = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IOLinkPhysicalLayerT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class IOLinkPhysicalLayerT {
        
        private System.Collections.Generic.List<ConnectionT> _connection;
        
        private IOLinkPhysicalLayerTBitrate _bitrate;
        
        private uint _minCycleTime;
        
        private bool _sioSupported;
        
        private byte _mSequenceCapability;
        
        public IOLinkPhysicalLayerT() {
            this._connection = new System.Collections.Generic.List<ConnectionT>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Connection")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ConnectionT> Connection {
            get {
                return this._connection;
            }
            set {
                this._connection = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public IOLinkPhysicalLayerTBitrate bitrate {
            get {
                return this._bitrate;
            }
            set {
                this._bitrate = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint minCycleTime {
            get {
                return this._minCycleTime;
            }
            set {
                this._minCycleTime = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool sioSupported {
            get {
                return this._sioSupported;
            }
            set {
                this._sioSupported = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte mSequenceCapability {
            get {
                return this._mSequenceCapability;
            }
            set {
                this._mSequenceCapability = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CableConnectionT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OtherConnectionT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(M125ConnectionT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(M124ConnectionT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(M8ConnectionT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(M5ConnectionT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConnectionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public abstract partial class ConnectionT {
        
        private System.Collections.Generic.List<ProductRefT> _productRef;
        
        private TextRefT _description;
        
        private WireT _wire1;
        
        private WireT _wire2;
        
        private WireT _wire3;
        
        private WireT _wire4;
        
        private WireT _wire5;
        
        private WireT _wire6;
        
        private WireT _wire7;
        
        private WireT _wire8;
        
        private WireT _wire9;
        
        private string _connectionSymbol;
        
        public ConnectionT() {
            this._wire9 = new WireT();
            this._wire8 = new WireT();
            this._wire7 = new WireT();
            this._wire6 = new WireT();
            this._wire5 = new WireT();
            this._wire4 = new WireT();
            this._wire3 = new WireT();
            this._wire2 = new WireT();
            this._wire1 = new WireT();
            this._description = new TextRefT();
            this._productRef = new System.Collections.Generic.List<ProductRefT>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductRef")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ProductRefT> ProductRef {
            get {
                return this._productRef;
            }
            set {
                this._productRef = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TextRefT Description {
            get {
                return this._description;
            }
            set {
                this._description = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WireT Wire1 {
            get {
                return this._wire1;
            }
            set {
                this._wire1 = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WireT Wire2 {
            get {
                return this._wire2;
            }
            set {
                this._wire2 = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WireT Wire3 {
            get {
                return this._wire3;
            }
            set {
                this._wire3 = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WireT Wire4 {
            get {
                return this._wire4;
            }
            set {
                this._wire4 = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WireT Wire5 {
            get {
                return this._wire5;
            }
            set {
                this._wire5 = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WireT Wire6 {
            get {
                return this._wire6;
            }
            set {
                this._wire6 = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WireT Wire7 {
            get {
                return this._wire7;
            }
            set {
                this._wire7 = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WireT Wire8 {
            get {
                return this._wire8;
            }
            set {
                this._wire8 = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WireT Wire9 {
            get {
                return this._wire9;
            }
            set {
                this._wire9 = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string connectionSymbol {
            get {
                return this._connectionSymbol;
            }
            set {
                this._connectionSymbol = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductRefT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class ProductRefT {
        private string _productId;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string productId {
            get {
                return this._productId;
            }
            set {
                this._productId = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WireAnyT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Wire4T))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Wire3T))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Wire1T))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WireT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class WireT {
        
        private TextRefT _name;
        
        private System.Nullable<WireColorT> _color;
        
        private WireFunctionT _function;
        
        public WireT() {
            this._name = new TextRefT();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TextRefT Name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WireColorT color {
            get {
                if ((this._color.HasValue == false)) {
                    return WireColorT.BK;
                }
                else {
                    return this._color.Value;
                }
            }
            set {
                this._color = value;
            }
        }
        
        public bool colorSpecified {
            get {
                return this._color.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WireFunctionT function {
            get {
                return this._function;
            }
            set {
                this._function = value;
            }
        }
    }
}
