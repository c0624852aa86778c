namespace Iodd.V1_1
{
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessDataUnionT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessDataOutUnionT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessDataInUnionT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(ComplexDatatypeT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(RecordT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(ArrayT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(SimpleDatatypeT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeSpanT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(StringT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(OctetStringT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(BooleanT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(NumberT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32T))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerT))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "DatatypeT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public abstract class DatatypeT
	{
		
		private string _id;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMember()]
		public string id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessDataOutUnionT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessDataInUnionT))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "ProcessDataUnionT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public abstract class ProcessDataUnionT : DatatypeT
	{
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "ProcessDataOutUnionT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class ProcessDataOutUnionT : ProcessDataUnionT
	{
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "ProcessDataInUnionT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class ProcessDataInUnionT : ProcessDataUnionT
	{
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(RecordT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(ArrayT))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "ComplexDatatypeT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public abstract class ComplexDatatypeT : DatatypeT
	{
		
		private bool _subindexAccessSupported;
		
		public ComplexDatatypeT()
		{
			this._subindexAccessSupported = true;
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool subindexAccessSupported
		{
			get
			{
				return this._subindexAccessSupported;
			}
			set
			{
				this._subindexAccessSupported = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "RecordT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class RecordT : ComplexDatatypeT
	{
		
		private System.Collections.Generic.List<RecordItemT> _recordItem;
		
		private ushort _bitLength;
		
		public RecordT()
		{
			this._recordItem = new System.Collections.Generic.List<RecordItemT>();
		}
		
		[System.Xml.Serialization.XmlElementAttribute("RecordItem")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Collections.Generic.List<RecordItemT> RecordItem
		{
			get
			{
				return this._recordItem;
			}
			set
			{
				this._recordItem = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public ushort bitLength
		{
			get
			{
				return this._bitLength;
			}
			set
			{
				this._bitLength = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "RecordItemT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class RecordItemT
	{
		
		private object _item;
		
		private TextRefT _name;
		
		private TextRefT _description;
		
		private byte _subindex;
		
		private ushort _bitOffset;
		
		private AccessRightsT _accessRightRestriction;
		
		public RecordItemT()
		{
			this._description = new TextRefT();
			this._name = new TextRefT();
		}
		
		[System.Xml.Serialization.XmlElementAttribute("DatatypeRef", typeof(DatatypeRefT))]
		[System.Xml.Serialization.XmlElementAttribute("SimpleDatatype", typeof(SimpleDatatypeT))]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "DatatypeRef")]
		public object Item
		{
			get
			{
				return this._item;
			}
			set
			{
				this._item = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public TextRefT Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public TextRefT Description
		{
			get
			{
				return this._description;
			}
			set
			{
				this._description = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte subindex
		{
			get
			{
				return this._subindex;
			}
			set
			{
				this._subindex = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public ushort bitOffset
		{
			get
			{
				return this._bitOffset;
			}
			set
			{
				this._bitOffset = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public AccessRightsT accessRightRestriction
		{
			get
			{
				return this._accessRightRestriction;
			}
			set
			{
				this._accessRightRestriction = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "DatatypeRefT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class DatatypeRefT
	{
		
		private string _datatypeId;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string datatypeId
		{
			get
			{
				return this._datatypeId;
			}
			set
			{
				this._datatypeId = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeSpanT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(StringT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(OctetStringT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(BooleanT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(NumberT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32T))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerT))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "SimpleDatatypeT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public abstract class SimpleDatatypeT : DatatypeT
	{
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "TimeSpanT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class TimeSpanT : SimpleDatatypeT
	{
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "TimeT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class TimeT : SimpleDatatypeT
	{
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "StringT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class StringT : SimpleDatatypeT
	{
		
		private byte _fixedLength;
		
		private CharacterEncodingT _encoding;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte fixedLength
		{
			get
			{
				return this._fixedLength;
			}
			set
			{
				this._fixedLength = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public CharacterEncodingT encoding
		{
			get
			{
				return this._encoding;
			}
			set
			{
				this._encoding = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "OctetStringT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class OctetStringT : SimpleDatatypeT
	{
		
		private byte _fixedLength;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte fixedLength
		{
			get
			{
				return this._fixedLength;
			}
			set
			{
				this._fixedLength = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "BooleanT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class BooleanT : SimpleDatatypeT
	{
		
		private System.Collections.Generic.List<BooleanValueT> _singleValue;
		
		public BooleanT()
		{
			this._singleValue = new System.Collections.Generic.List<BooleanValueT>();
		}
		
		[System.Xml.Serialization.XmlElementAttribute("SingleValue")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Collections.Generic.List<BooleanValueT> SingleValue
		{
			get
			{
				return this._singleValue;
			}
			set
			{
				this._singleValue = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "BooleanValueT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class BooleanValueT : SingleValueT
	{
		
		private bool _value;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32ValueT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerValueT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerValueT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(BooleanValueT))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "SingleValueT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public abstract class SingleValueT : AbstractValueT
	{
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(ValueRangeT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32ValueRangeT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerValueRangeT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerValueRangeT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(SingleValueT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32ValueT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerValueT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerValueT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(BooleanValueT))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "AbstractValueT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public abstract class AbstractValueT
	{
		
		private TextRefT _name;
		
		public AbstractValueT()
		{
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public TextRefT Name
		{
			get
			{
				if ((this._name == null))
				{
					return new TextRefT();
				}
				else
				{
					return this._name;
				}
			}
			set
			{
				this._name = value;
			}
		}
		
		public bool NameSpecified
		{
			get
			{
				return this._name != null;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32ValueRangeT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerValueRangeT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerValueRangeT))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "ValueRangeT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public abstract class ValueRangeT : AbstractValueT
	{
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "Float32ValueRangeT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class Float32ValueRangeT : ValueRangeT
	{
		
		private float _lowerValue;
		
		private float _upperValue;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public float lowerValue
		{
			get
			{
				return this._lowerValue;
			}
			set
			{
				this._lowerValue = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public float upperValue
		{
			get
			{
				return this._upperValue;
			}
			set
			{
				this._upperValue = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "UIntegerValueRangeT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class UIntegerValueRangeT : ValueRangeT
	{
		
		private ulong _lowerValue;
		
		private ulong _upperValue;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public ulong lowerValue
		{
			get
			{
				return this._lowerValue;
			}
			set
			{
				this._lowerValue = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public ulong upperValue
		{
			get
			{
				return this._upperValue;
			}
			set
			{
				this._upperValue = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "IntegerValueRangeT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class IntegerValueRangeT : ValueRangeT
	{
		
		private long _lowerValue;
		
		private long _upperValue;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public long lowerValue
		{
			get
			{
				return this._lowerValue;
			}
			set
			{
				this._lowerValue = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public long upperValue
		{
			get
			{
				return this._upperValue;
			}
			set
			{
				this._upperValue = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "Float32ValueT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class Float32ValueT : SingleValueT
	{
		
		private float _value;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public float value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "UIntegerValueT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class UIntegerValueT : SingleValueT
	{
		
		private ulong _value;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public ulong value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "IntegerValueT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class IntegerValueT : SingleValueT
	{
		
		private long _value;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public long value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32T))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerT))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "NumberT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public abstract class NumberT : SimpleDatatypeT
	{
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "Float32T", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class Float32T : NumberT
	{
		
		private System.Collections.Generic.List<AbstractValueT> _items;
		
		public Float32T()
		{
			this._items = new System.Collections.Generic.List<AbstractValueT>();
		}
		
		[System.Xml.Serialization.XmlElementAttribute("SingleValue", typeof(Float32ValueT))]
		[System.Xml.Serialization.XmlElementAttribute("ValueRange", typeof(Float32ValueRangeT))]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "SingleValue")]
		public System.Collections.Generic.List<AbstractValueT> Items
		{
			get
			{
				return this._items;
			}
			set
			{
				this._items = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "UIntegerT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class UIntegerT : NumberT
	{
		
		private System.Collections.Generic.List<AbstractValueT> _items;
		
		private ushort _bitLength;
		
		public UIntegerT()
		{
			this._items = new System.Collections.Generic.List<AbstractValueT>();
		}
		
		[System.Xml.Serialization.XmlElementAttribute("SingleValue", typeof(UIntegerValueT))]
		[System.Xml.Serialization.XmlElementAttribute("ValueRange", typeof(UIntegerValueRangeT))]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "SingleValue")]
		public System.Collections.Generic.List<AbstractValueT> Items
		{
			get
			{
				return this._items;
			}
			set
			{
				this._items = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public ushort bitLength
		{
			get
			{
				return this._bitLength;
			}
			set
			{
				this._bitLength = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "IntegerT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class IntegerT : NumberT
	{
		
		private System.Collections.Generic.List<AbstractValueT> _items;
		
		private ushort _bitLength;
		
		public IntegerT()
		{
			this._items = new System.Collections.Generic.List<AbstractValueT>();
		}
		
		[System.Xml.Serialization.XmlElementAttribute("SingleValue", typeof(IntegerValueT))]
		[System.Xml.Serialization.XmlElementAttribute("ValueRange", typeof(IntegerValueRangeT))]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "SingleValue")]
		public System.Collections.Generic.List<AbstractValueT> Items
		{
			get
			{
				return this._items;
			}
			set
			{
				this._items = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public ushort bitLength
		{
			get
			{
				return this._bitLength;
			}
			set
			{
				this._bitLength = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "ArrayT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class ArrayT : ComplexDatatypeT
	{
		
		private object _item;
		
		private byte _count;
		
		[System.Xml.Serialization.XmlElementAttribute("DatatypeRef", typeof(DatatypeRefT))]
		[System.Xml.Serialization.XmlElementAttribute("SimpleDatatype", typeof(SimpleDatatypeT))]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "DatatypeRef")]
		public object Item
		{
			get
			{
				return this._item;
			}
			set
			{
				this._item = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte count
		{
			get
			{
				return this._count;
			}
			set
			{
				this._count = value;
			}
		}
	}
	
	[System.Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessDataT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(DataItemT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessDataItemT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractVariableT))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(VariableT))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Runtime.Serialization.DataContractAttribute(Name = "ObjectT", Namespace = "http://www.io-link.com/IODD/2010/10")]
	public class ObjectT
	{
		
		private string _id;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}
	}
}
