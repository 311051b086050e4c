namespace Iris.Core.WebEocWebService {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0")]
    public enum CustomFilterBoolean {

        /// <remarks/>
        And,

        /// <remarks/>
        Or,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0")]
    public enum CustomFilterOperator {

        /// <remarks/>
        Equal,

        /// <remarks/>
        LessThan,

        /// <remarks/>
        GreaterThan,

        /// <remarks/>
        LessThanOrEqual,

        /// <remarks/>
        GreaterThanOrEqual,

        /// <remarks/>
        Like,
    }
}
