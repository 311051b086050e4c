namespace Iris.Core.WebEocWebService {
    using System;
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0")]
    public partial class WebEOCCredentials {

        private string usernameField;

        private string passwordField;

        private string positionField;

        private string incidentField;

        private string jurisdictionField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string Position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string Incident {
            get {
                return this.incidentField;
            }
            set {
                this.incidentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Jurisdiction {
            get {
                return this.jurisdictionField;
            }
            set {
                this.jurisdictionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0")]
    public partial class WebEOCUser {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0")]
    public partial class WebEOCGroup {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0")]
    public partial class FileAttachment {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0")]
    public partial class CustomFilter {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0")]
    public partial class CustomFilterItem {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddAttachment", WrapperNamespace="urn:com:esi911:webeoc7:api:1.0", IsWrapped=true)]
    public partial class AddAttachmentRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0", Order=0)]
        public WebEOCCredentials credentials;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0", Order=1)]
        public string BoardName;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0", Order=2)]
        public string InputViewName;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0", Order=3)]
        public string AttachmentFieldName;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0", Order=4)]
        public int DataId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] AttachmentFileData;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:com:esi911:webeoc7:api:1.0", Order=6)]
        public string AttachmentFileName;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddAttachmentResponse", WrapperNamespace="urn:com:esi911:webeoc7:api:1.0", IsWrapped=true)]
    public partial class AddAttachmentResponse {
    }
}
