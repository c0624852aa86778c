namespace Iodd.V1_1 {
    using System.Xml.Serialization;

    #pragma warning disable 1591

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2010/10")]
        public enum ProfileHeaderTProfileIdentification {
            
            [System.Xml.Serialization.XmlEnumAttribute("IO Device Profile")]
            IODeviceProfile,
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2010/10")]
        public enum ProfileHeaderTProfileClassID {
            
            Device,
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2010/10")]
        public enum ProfileHeaderTProfileName {
            
            [System.Xml.Serialization.XmlEnumAttribute("Device Profile for IO Devices")]
            DeviceProfileforIODevices,
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2010/10")]
        public enum ProfileHeaderTProfileRevision {
            
            [System.Xml.Serialization.XmlEnumAttribute("1.1")]
            Item11,
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2010/10")]
        public enum ProfileHeaderTProfileSource {
            
            [System.Xml.Serialization.XmlEnumAttribute("IO-Link Consortium")]
            IOLinkConsortium,
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
        public enum AccessRightsT {
            
            ro,
            
            rw,
            
            wo,
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2010/10")]
        public enum EventDescTType {
            
            Notification,
            
            Warning,
            
            Error,
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2010/10")]
        public enum IOLinkCommNetworkProfileTCompatibleWith {
            
            [System.Xml.Serialization.XmlEnumAttribute("V1.0")]
            V10,
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10", IncludeInSchema=false)]
        public enum ItemsChoiceType {
            
            Text,
            
            TextRedefine,
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2010/10")]
        public enum IOLinkPhysicalLayerTBitrate {
            
            COM1,
            
            COM2,
            
            COM3,
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
        public enum CharacterEncodingT {
            
            [System.Xml.Serialization.XmlEnumAttribute("UTF-8")]
            UTF8,
            
            [System.Xml.Serialization.XmlEnumAttribute("US-ASCII")]
            USASCII,
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
        public enum WireColorT {
            
            BK,
            
            BN,
            
            RD,
            
            OG,
            
            YE,
            
            GN,
            
            BU,
            
            VT,
            
            GY,
            
            WH,
            
            PK,
            
            GD,
            
            TQ,
            
            SR,
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2010/10")]
        public enum WireFunctionT {
            
            NC,
            
            [System.Xml.Serialization.XmlEnumAttribute("L+")]
            L,
            
            [System.Xml.Serialization.XmlEnumAttribute("L-")]
            L1,
            
            P24,
            
            N24,
            
            Other,
            
            [System.Xml.Serialization.XmlEnumAttribute("C/Q")]
            CQ,
        }
        
    #pragma warning restore 1591
}
