// The rest of the IODD 1.1 object model that the reader uses (device, identity, texts, standard
// definitions and the base types the generated classes name), with only the members it reads.
namespace Iodd.V1_1
{
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.io-link.com/IODD/2010/10", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="IODevice", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class IODevice {
        
        private DocumentInfoT _documentInfo;
        
        private ProfileBodyT _profileBody;
        
        private ExternalTextCollectionT _externalTextCollection;
        
        public IODevice() {
            this._externalTextCollection = new ExternalTextCollectionT();
            this._profileBody = new ProfileBodyT();
            this._documentInfo = new DocumentInfoT();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DocumentInfoT DocumentInfo {
            get {
                return this._documentInfo;
            }
            set {
                this._documentInfo = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ProfileBodyT ProfileBody {
            get {
                return this._profileBody;
            }
            set {
                this._profileBody = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ExternalTextCollectionT ExternalTextCollection {
            get {
                return this._externalTextCollection;
            }
            set {
                this._externalTextCollection = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DocumentInfoT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class DocumentInfoT {
        
        private System.DateTime _releaseDate;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime releaseDate {
            get {
                return this._releaseDate;
            }
            set {
                this._releaseDate = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProfileBodyT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class ProfileBodyT {
        
        private DeviceIdentityT _deviceIdentity;
        
        private DeviceFunctionT _deviceFunction;
        
        public ProfileBodyT() {
            this._deviceFunction = new DeviceFunctionT();
            this._deviceIdentity = new DeviceIdentityT();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DeviceIdentityT DeviceIdentity {
            get {
                return this._deviceIdentity;
            }
            set {
                this._deviceIdentity = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DeviceFunctionT DeviceFunction {
            get {
                return this._deviceFunction;
            }
            set {
                this._deviceFunction = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceIdentityT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class DeviceIdentityT {
        
        private DeviceIdentityTVendorLogo _vendorLogo;
        
        private DeviceVariantCollectionT _deviceVariantCollection;
        
        private ushort _vendorId;
        
        private uint _deviceId;
        
        public DeviceIdentityT() {
            this._deviceVariantCollection = new DeviceVariantCollectionT();
            this._vendorLogo = new DeviceIdentityTVendorLogo();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DeviceIdentityTVendorLogo VendorLogo {
            get {
                return this._vendorLogo;
            }
            set {
                this._vendorLogo = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DeviceVariantCollectionT DeviceVariantCollection {
            get {
                return this._deviceVariantCollection;
            }
            set {
                this._deviceVariantCollection = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ushort vendorId {
            get {
                return this._vendorId;
            }
            set {
                this._vendorId = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint deviceId {
            get {
                return this._deviceId;
            }
            set {
                this._deviceId = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceIdentityTVendorLogo", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class DeviceIdentityTVendorLogo {
        
        private string _name;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceVariantCollectionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class DeviceVariantCollectionT {
        
        private System.Collections.Generic.List<DeviceVariantT> _deviceVariant;
        
        public DeviceVariantCollectionT() {
            this._deviceVariant = new System.Collections.Generic.List<DeviceVariantT>();
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DeviceVariant")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<DeviceVariantT> DeviceVariant {
            get {
                return this._deviceVariant;
            }
            set {
                this._deviceVariant = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceVariantT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class DeviceVariantT {
        
        private string _productId;
        
        private string _deviceSymbol;
        
        private string _deviceIcon;
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string deviceSymbol {
            get {
                return this._deviceSymbol;
            }
            set {
                this._deviceSymbol = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string deviceIcon {
            get {
                return this._deviceIcon;
            }
            set {
                this._deviceIcon = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TextRefT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class TextRefT {
        
        private string _textId;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string textId {
            get {
                return this._textId;
            }
            set {
                this._textId = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TextDefinitionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class TextDefinitionT {
        
        private string _id;
        
        private string _value;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string id {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }
        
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
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PrimaryLanguageT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LanguageT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class LanguageT {
        
        private TextDefinitionT[] _items;
        
        private ItemsChoiceType[] _itemsElementName;
        
        private string _lang;
        
        [System.Xml.Serialization.XmlElementAttribute("Text")]
        [System.Xml.Serialization.XmlElementAttribute("TextRedefine")]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TextDefinitionT[] Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ItemsChoiceType[] ItemsElementName {
            get {
                return this._itemsElementName;
            }
            set {
                this._itemsElementName = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.w3.org/XML/1998/namespace")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string lang {
            get {
                return this._lang;
            }
            set {
                this._lang = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PrimaryLanguageT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class PrimaryLanguageT : LanguageT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Xml.Serialization.XmlRootAttribute("ExternalTextDocument", Namespace="http://www.io-link.com/IODD/2010/10", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="ExternalTextDocumentT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class ExternalTextDocumentT {
        
        private LanguageT _language;
        
        public ExternalTextDocumentT() {
            this._language = new LanguageT();
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LanguageT Language {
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
    [System.Xml.Serialization.XmlRootAttribute("IODDStandardDefinitions", Namespace="http://www.io-link.com/IODD/2010/10", IsNullable=false)]
    [System.Runtime.Serialization.DataContractAttribute(Name="IODDStandardDefinitionsT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class IODDStandardDefinitionsT {
        
        private VariableCollectionT _variableCollection;
        
        private ErrorTypeCollectionT _errorTypeCollection;
        
        private EventCollectionT _eventCollection;
        
        private ExternalTextCollectionT _externalTextCollection;
        
        public IODDStandardDefinitionsT() {
            this._externalTextCollection = new ExternalTextCollectionT();
            this._eventCollection = new EventCollectionT();
            this._errorTypeCollection = new ErrorTypeCollectionT();
            this._variableCollection = new VariableCollectionT();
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
        public ExternalTextCollectionT ExternalTextCollection {
            get {
                return this._externalTextCollection;
            }
            set {
                this._externalTextCollection = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessDataCollectionT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MenuCollectionT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EventCollectionT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ErrorTypeCollectionT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariableCollectionT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExternalTextCollectionT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatatypeCollectionT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CollectionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public abstract partial class CollectionT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessDataCollectionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class ProcessDataCollectionT : CollectionT {
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessDataItemT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractVariableT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariableT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DataItemT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public abstract partial class DataItemT : ObjectT {
        
        private object _item;
        
        [System.Xml.Serialization.XmlElementAttribute("Datatype", typeof(DatatypeT))]
        [System.Xml.Serialization.XmlElementAttribute("DatatypeRef", typeof(DatatypeRefT))]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessDataItemT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class ProcessDataItemT : DataItemT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessDataT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class ProcessDataT : ObjectT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ConditionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class ConditionT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IOLinkTestT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class IOLinkTestT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Wire1T", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class Wire1T : WireT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Wire3T", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class Wire3T : WireT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Wire4T", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class Wire4T : WireT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WireAnyT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class WireAnyT : WireT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="M5ConnectionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class M5ConnectionT : ConnectionT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="M8ConnectionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class M8ConnectionT : ConnectionT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="M124ConnectionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class M124ConnectionT : ConnectionT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="M125ConnectionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class M125ConnectionT : ConnectionT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OtherConnectionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class OtherConnectionT : ConnectionT {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CableConnectionT", Namespace="http://www.io-link.com/IODD/2010/10")]
    public partial class CableConnectionT : ConnectionT {
    }
}
