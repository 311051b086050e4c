namespace Iris.Core.IrisWebServiceV1 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Instance", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class Instance : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string InstanceIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string InstanceNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VersionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ContactNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ContactEmailField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ContactPhoneField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrganizationNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrganizationCityField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrganizationStateOrProvinceField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string InstanceId {
            get {
                return this.InstanceIdField;
            }
            set {
                if ((object.ReferenceEquals(this.InstanceIdField, value) != true)) {
                    this.InstanceIdField = value;
                    this.RaisePropertyChanged("InstanceId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string InstanceName {
            get {
                return this.InstanceNameField;
            }
            set {
                if ((object.ReferenceEquals(this.InstanceNameField, value) != true)) {
                    this.InstanceNameField = value;
                    this.RaisePropertyChanged("InstanceName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string Version {
            get {
                return this.VersionField;
            }
            set {
                if ((object.ReferenceEquals(this.VersionField, value) != true)) {
                    this.VersionField = value;
                    this.RaisePropertyChanged("Version");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string ContactName {
            get {
                return this.ContactNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ContactNameField, value) != true)) {
                    this.ContactNameField = value;
                    this.RaisePropertyChanged("ContactName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string ContactEmail {
            get {
                return this.ContactEmailField;
            }
            set {
                if ((object.ReferenceEquals(this.ContactEmailField, value) != true)) {
                    this.ContactEmailField = value;
                    this.RaisePropertyChanged("ContactEmail");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string ContactPhone {
            get {
                return this.ContactPhoneField;
            }
            set {
                if ((object.ReferenceEquals(this.ContactPhoneField, value) != true)) {
                    this.ContactPhoneField = value;
                    this.RaisePropertyChanged("ContactPhone");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public string OrganizationName {
            get {
                return this.OrganizationNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OrganizationNameField, value) != true)) {
                    this.OrganizationNameField = value;
                    this.RaisePropertyChanged("OrganizationName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public string OrganizationCity {
            get {
                return this.OrganizationCityField;
            }
            set {
                if ((object.ReferenceEquals(this.OrganizationCityField, value) != true)) {
                    this.OrganizationCityField = value;
                    this.RaisePropertyChanged("OrganizationCity");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public string OrganizationStateOrProvince {
            get {
                return this.OrganizationStateOrProvinceField;
            }
            set {
                if ((object.ReferenceEquals(this.OrganizationStateOrProvinceField, value) != true)) {
                    this.OrganizationStateOrProvinceField = value;
                    this.RaisePropertyChanged("OrganizationStateOrProvince");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Org", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class Org : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResourceHeaderSet", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class ResourceHeaderSet : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OffsetField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PageField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ItemCountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PageCountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PageItemCountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ResourceHeader> HeadersField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int Offset {
            get {
                return this.OffsetField;
            }
            set {
                if ((this.OffsetField.Equals(value) != true)) {
                    this.OffsetField = value;
                    this.RaisePropertyChanged("Offset");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int Page {
            get {
                return this.PageField;
            }
            set {
                if ((this.PageField.Equals(value) != true)) {
                    this.PageField = value;
                    this.RaisePropertyChanged("Page");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int ItemCount {
            get {
                return this.ItemCountField;
            }
            set {
                if ((this.ItemCountField.Equals(value) != true)) {
                    this.ItemCountField = value;
                    this.RaisePropertyChanged("ItemCount");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int PageCount {
            get {
                return this.PageCountField;
            }
            set {
                if ((this.PageCountField.Equals(value) != true)) {
                    this.PageCountField = value;
                    this.RaisePropertyChanged("PageCount");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int PageItemCount {
            get {
                return this.PageItemCountField;
            }
            set {
                if ((this.PageItemCountField.Equals(value) != true)) {
                    this.PageItemCountField = value;
                    this.RaisePropertyChanged("PageItemCount");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public System.Collections.Generic.List<ResourceHeader> Headers {
            get {
                return this.HeadersField;
            }
            set {
                if ((object.ReferenceEquals(this.HeadersField, value) != true)) {
                    this.HeadersField = value;
                    this.RaisePropertyChanged("Headers");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResourceHeader", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class ResourceHeader : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OrgIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrgNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AliasField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int OrgId {
            get {
                return this.OrgIdField;
            }
            set {
                if ((this.OrgIdField.Equals(value) != true)) {
                    this.OrgIdField = value;
                    this.RaisePropertyChanged("OrgId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string OrgName {
            get {
                return this.OrgNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OrgNameField, value) != true)) {
                    this.OrgNameField = value;
                    this.RaisePropertyChanged("OrgName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string Alias {
            get {
                return this.AliasField;
            }
            set {
                if ((object.ReferenceEquals(this.AliasField, value) != true)) {
                    this.AliasField = value;
                    this.RaisePropertyChanged("Alias");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string Status {
            get {
                return this.StatusField;
            }
            set {
                if ((object.ReferenceEquals(this.StatusField, value) != true)) {
                    this.StatusField = value;
                    this.RaisePropertyChanged("Status");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResourceSet", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class ResourceSet : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OffsetField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PageField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ItemCountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PageCountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PageItemCountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<Resource> ResourcesField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int Offset {
            get {
                return this.OffsetField;
            }
            set {
                if ((this.OffsetField.Equals(value) != true)) {
                    this.OffsetField = value;
                    this.RaisePropertyChanged("Offset");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int Page {
            get {
                return this.PageField;
            }
            set {
                if ((this.PageField.Equals(value) != true)) {
                    this.PageField = value;
                    this.RaisePropertyChanged("Page");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int ItemCount {
            get {
                return this.ItemCountField;
            }
            set {
                if ((this.ItemCountField.Equals(value) != true)) {
                    this.ItemCountField = value;
                    this.RaisePropertyChanged("ItemCount");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int PageCount {
            get {
                return this.PageCountField;
            }
            set {
                if ((this.PageCountField.Equals(value) != true)) {
                    this.PageCountField = value;
                    this.RaisePropertyChanged("PageCount");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int PageItemCount {
            get {
                return this.PageItemCountField;
            }
            set {
                if ((this.PageItemCountField.Equals(value) != true)) {
                    this.PageItemCountField = value;
                    this.RaisePropertyChanged("PageItemCount");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public System.Collections.Generic.List<Resource> Resources {
            get {
                return this.ResourcesField;
            }
            set {
                if ((object.ReferenceEquals(this.ResourcesField, value) != true)) {
                    this.ResourcesField = value;
                    this.RaisePropertyChanged("Resources");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Resource", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class Resource : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OrgIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrgNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AliasField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private DefinitionResource DefinitionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TypeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Owner OwnerField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Location HomeLocationField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Location PresentLocationField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Manufacturer ManufacturerField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ManufacturerModel ModelField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SerialNumberField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int? MinimumLeadTimeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int? MaximumDeploymentTimeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ResourceCertification> CertificationsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ResourceContact> ContactsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ResourceContactGroup> ContactGroupsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ResourceContract> ContractsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<Text> TextField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<CustomAttributeValue> CustomAttributeValuesField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<Link> LinksField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int OrgId {
            get {
                return this.OrgIdField;
            }
            set {
                if ((this.OrgIdField.Equals(value) != true)) {
                    this.OrgIdField = value;
                    this.RaisePropertyChanged("OrgId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string OrgName {
            get {
                return this.OrgNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OrgNameField, value) != true)) {
                    this.OrgNameField = value;
                    this.RaisePropertyChanged("OrgName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string Alias {
            get {
                return this.AliasField;
            }
            set {
                if ((object.ReferenceEquals(this.AliasField, value) != true)) {
                    this.AliasField = value;
                    this.RaisePropertyChanged("Alias");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string Status {
            get {
                return this.StatusField;
            }
            set {
                if ((object.ReferenceEquals(this.StatusField, value) != true)) {
                    this.StatusField = value;
                    this.RaisePropertyChanged("Status");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public DefinitionResource Definition {
            get {
                return this.DefinitionField;
            }
            set {
                if ((object.ReferenceEquals(this.DefinitionField, value) != true)) {
                    this.DefinitionField = value;
                    this.RaisePropertyChanged("Definition");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                if ((object.ReferenceEquals(this.TypeField, value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public Owner Owner {
            get {
                return this.OwnerField;
            }
            set {
                if ((object.ReferenceEquals(this.OwnerField, value) != true)) {
                    this.OwnerField = value;
                    this.RaisePropertyChanged("Owner");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public Location HomeLocation {
            get {
                return this.HomeLocationField;
            }
            set {
                if ((object.ReferenceEquals(this.HomeLocationField, value) != true)) {
                    this.HomeLocationField = value;
                    this.RaisePropertyChanged("HomeLocation");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public Location PresentLocation {
            get {
                return this.PresentLocationField;
            }
            set {
                if ((object.ReferenceEquals(this.PresentLocationField, value) != true)) {
                    this.PresentLocationField = value;
                    this.RaisePropertyChanged("PresentLocation");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public Manufacturer Manufacturer {
            get {
                return this.ManufacturerField;
            }
            set {
                if ((object.ReferenceEquals(this.ManufacturerField, value) != true)) {
                    this.ManufacturerField = value;
                    this.RaisePropertyChanged("Manufacturer");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public ManufacturerModel Model {
            get {
                return this.ModelField;
            }
            set {
                if ((object.ReferenceEquals(this.ModelField, value) != true)) {
                    this.ModelField = value;
                    this.RaisePropertyChanged("Model");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=13)]
        public string SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.SerialNumberField, value) != true)) {
                    this.SerialNumberField = value;
                    this.RaisePropertyChanged("SerialNumber");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=14)]
        public int? MinimumLeadTime {
            get {
                return this.MinimumLeadTimeField;
            }
            set {
                if ((this.MinimumLeadTimeField.Equals(value) != true)) {
                    this.MinimumLeadTimeField = value;
                    this.RaisePropertyChanged("MinimumLeadTime");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=15)]
        public int? MaximumDeploymentTime {
            get {
                return this.MaximumDeploymentTimeField;
            }
            set {
                if ((this.MaximumDeploymentTimeField.Equals(value) != true)) {
                    this.MaximumDeploymentTimeField = value;
                    this.RaisePropertyChanged("MaximumDeploymentTime");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=16)]
        public System.Collections.Generic.List<ResourceCertification> Certifications {
            get {
                return this.CertificationsField;
            }
            set {
                if ((object.ReferenceEquals(this.CertificationsField, value) != true)) {
                    this.CertificationsField = value;
                    this.RaisePropertyChanged("Certifications");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=17)]
        public System.Collections.Generic.List<ResourceContact> Contacts {
            get {
                return this.ContactsField;
            }
            set {
                if ((object.ReferenceEquals(this.ContactsField, value) != true)) {
                    this.ContactsField = value;
                    this.RaisePropertyChanged("Contacts");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=18)]
        public System.Collections.Generic.List<ResourceContactGroup> ContactGroups {
            get {
                return this.ContactGroupsField;
            }
            set {
                if ((object.ReferenceEquals(this.ContactGroupsField, value) != true)) {
                    this.ContactGroupsField = value;
                    this.RaisePropertyChanged("ContactGroups");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=19)]
        public System.Collections.Generic.List<ResourceContract> Contracts {
            get {
                return this.ContractsField;
            }
            set {
                if ((object.ReferenceEquals(this.ContractsField, value) != true)) {
                    this.ContractsField = value;
                    this.RaisePropertyChanged("Contracts");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=20)]
        public System.Collections.Generic.List<Text> Text {
            get {
                return this.TextField;
            }
            set {
                if ((object.ReferenceEquals(this.TextField, value) != true)) {
                    this.TextField = value;
                    this.RaisePropertyChanged("Text");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=21)]
        public System.Collections.Generic.List<CustomAttributeValue> CustomAttributeValues {
            get {
                return this.CustomAttributeValuesField;
            }
            set {
                if ((object.ReferenceEquals(this.CustomAttributeValuesField, value) != true)) {
                    this.CustomAttributeValuesField = value;
                    this.RaisePropertyChanged("CustomAttributeValues");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=22)]
        public System.Collections.Generic.List<Link> Links {
            get {
                return this.LinksField;
            }
            set {
                if ((object.ReferenceEquals(this.LinksField, value) != true)) {
                    this.LinksField = value;
                    this.RaisePropertyChanged("Links");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DefinitionResource", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class DefinitionResource : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FemaIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TierField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CategoryField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PrimaryCoreCapabilityField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SecondaryCoreCapabilityField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KindField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string FemaId {
            get {
                return this.FemaIdField;
            }
            set {
                if ((object.ReferenceEquals(this.FemaIdField, value) != true)) {
                    this.FemaIdField = value;
                    this.RaisePropertyChanged("FemaId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int Tier {
            get {
                return this.TierField;
            }
            set {
                if ((this.TierField.Equals(value) != true)) {
                    this.TierField = value;
                    this.RaisePropertyChanged("Tier");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string Status {
            get {
                return this.StatusField;
            }
            set {
                if ((object.ReferenceEquals(this.StatusField, value) != true)) {
                    this.StatusField = value;
                    this.RaisePropertyChanged("Status");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string Category {
            get {
                return this.CategoryField;
            }
            set {
                if ((object.ReferenceEquals(this.CategoryField, value) != true)) {
                    this.CategoryField = value;
                    this.RaisePropertyChanged("Category");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string PrimaryCoreCapability {
            get {
                return this.PrimaryCoreCapabilityField;
            }
            set {
                if ((object.ReferenceEquals(this.PrimaryCoreCapabilityField, value) != true)) {
                    this.PrimaryCoreCapabilityField = value;
                    this.RaisePropertyChanged("PrimaryCoreCapability");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public string SecondaryCoreCapability {
            get {
                return this.SecondaryCoreCapabilityField;
            }
            set {
                if ((object.ReferenceEquals(this.SecondaryCoreCapabilityField, value) != true)) {
                    this.SecondaryCoreCapabilityField = value;
                    this.RaisePropertyChanged("SecondaryCoreCapability");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public string Kind {
            get {
                return this.KindField;
            }
            set {
                if ((object.ReferenceEquals(this.KindField, value) != true)) {
                    this.KindField = value;
                    this.RaisePropertyChanged("Kind");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Owner", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class Owner : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OrgIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrgNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int OrgId {
            get {
                return this.OrgIdField;
            }
            set {
                if ((this.OrgIdField.Equals(value) != true)) {
                    this.OrgIdField = value;
                    this.RaisePropertyChanged("OrgId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string OrgName {
            get {
                return this.OrgNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OrgNameField, value) != true)) {
                    this.OrgNameField = value;
                    this.RaisePropertyChanged("OrgName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Location", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class Location : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OrgIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrgNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AddressField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CityField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CountyField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StateOrProvinceField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PostalCodeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ResponseRegionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double? LatitudeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double? LongitudeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NationalGridField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int OrgId {
            get {
                return this.OrgIdField;
            }
            set {
                if ((this.OrgIdField.Equals(value) != true)) {
                    this.OrgIdField = value;
                    this.RaisePropertyChanged("OrgId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string OrgName {
            get {
                return this.OrgNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OrgNameField, value) != true)) {
                    this.OrgNameField = value;
                    this.RaisePropertyChanged("OrgName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string Address {
            get {
                return this.AddressField;
            }
            set {
                if ((object.ReferenceEquals(this.AddressField, value) != true)) {
                    this.AddressField = value;
                    this.RaisePropertyChanged("Address");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string City {
            get {
                return this.CityField;
            }
            set {
                if ((object.ReferenceEquals(this.CityField, value) != true)) {
                    this.CityField = value;
                    this.RaisePropertyChanged("City");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public string County {
            get {
                return this.CountyField;
            }
            set {
                if ((object.ReferenceEquals(this.CountyField, value) != true)) {
                    this.CountyField = value;
                    this.RaisePropertyChanged("County");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public string StateOrProvince {
            get {
                return this.StateOrProvinceField;
            }
            set {
                if ((object.ReferenceEquals(this.StateOrProvinceField, value) != true)) {
                    this.StateOrProvinceField = value;
                    this.RaisePropertyChanged("StateOrProvince");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public string PostalCode {
            get {
                return this.PostalCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.PostalCodeField, value) != true)) {
                    this.PostalCodeField = value;
                    this.RaisePropertyChanged("PostalCode");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public string ResponseRegion {
            get {
                return this.ResponseRegionField;
            }
            set {
                if ((object.ReferenceEquals(this.ResponseRegionField, value) != true)) {
                    this.ResponseRegionField = value;
                    this.RaisePropertyChanged("ResponseRegion");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public double? Latitude {
            get {
                return this.LatitudeField;
            }
            set {
                if ((this.LatitudeField.Equals(value) != true)) {
                    this.LatitudeField = value;
                    this.RaisePropertyChanged("Latitude");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public double? Longitude {
            get {
                return this.LongitudeField;
            }
            set {
                if ((this.LongitudeField.Equals(value) != true)) {
                    this.LongitudeField = value;
                    this.RaisePropertyChanged("Longitude");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=13)]
        public string NationalGrid {
            get {
                return this.NationalGridField;
            }
            set {
                if ((object.ReferenceEquals(this.NationalGridField, value) != true)) {
                    this.NationalGridField = value;
                    this.RaisePropertyChanged("NationalGrid");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Manufacturer", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class Manufacturer : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OrgIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrgNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int OrgId {
            get {
                return this.OrgIdField;
            }
            set {
                if ((this.OrgIdField.Equals(value) != true)) {
                    this.OrgIdField = value;
                    this.RaisePropertyChanged("OrgId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string OrgName {
            get {
                return this.OrgNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OrgNameField, value) != true)) {
                    this.OrgNameField = value;
                    this.RaisePropertyChanged("OrgName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ManufacturerModel", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class ManufacturerModel : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal? LengthField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal? WidthField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal? HeightField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal? WeightField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public decimal? Length {
            get {
                return this.LengthField;
            }
            set {
                if ((this.LengthField.Equals(value) != true)) {
                    this.LengthField = value;
                    this.RaisePropertyChanged("Length");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public decimal? Width {
            get {
                return this.WidthField;
            }
            set {
                if ((this.WidthField.Equals(value) != true)) {
                    this.WidthField = value;
                    this.RaisePropertyChanged("Width");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public decimal? Height {
            get {
                return this.HeightField;
            }
            set {
                if ((this.HeightField.Equals(value) != true)) {
                    this.HeightField = value;
                    this.RaisePropertyChanged("Height");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public decimal? Weight {
            get {
                return this.WeightField;
            }
            set {
                if ((this.WeightField.Equals(value) != true)) {
                    this.WeightField = value;
                    this.RaisePropertyChanged("Weight");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResourceCertification", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class ResourceCertification : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Certification CertificationField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NumberField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime? ExpiresField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public Certification Certification {
            get {
                return this.CertificationField;
            }
            set {
                if ((object.ReferenceEquals(this.CertificationField, value) != true)) {
                    this.CertificationField = value;
                    this.RaisePropertyChanged("Certification");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Number {
            get {
                return this.NumberField;
            }
            set {
                if ((object.ReferenceEquals(this.NumberField, value) != true)) {
                    this.NumberField = value;
                    this.RaisePropertyChanged("Number");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public System.DateTime? Expires {
            get {
                return this.ExpiresField;
            }
            set {
                if ((this.ExpiresField.Equals(value) != true)) {
                    this.ExpiresField = value;
                    this.RaisePropertyChanged("Expires");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Certification", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class Certification : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OrgIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrgNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<Link> LinksField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int OrgId {
            get {
                return this.OrgIdField;
            }
            set {
                if ((this.OrgIdField.Equals(value) != true)) {
                    this.OrgIdField = value;
                    this.RaisePropertyChanged("OrgId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string OrgName {
            get {
                return this.OrgNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OrgNameField, value) != true)) {
                    this.OrgNameField = value;
                    this.RaisePropertyChanged("OrgName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public System.Collections.Generic.List<Link> Links {
            get {
                return this.LinksField;
            }
            set {
                if ((object.ReferenceEquals(this.LinksField, value) != true)) {
                    this.LinksField = value;
                    this.RaisePropertyChanged("Links");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResourceContact", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class ResourceContact : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TypeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Contact ContactField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                if ((object.ReferenceEquals(this.TypeField, value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public Contact Contact {
            get {
                return this.ContactField;
            }
            set {
                if ((object.ReferenceEquals(this.ContactField, value) != true)) {
                    this.ContactField = value;
                    this.RaisePropertyChanged("Contact");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Contact", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class Contact : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OrgIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrgNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TitleField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AffiliationField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NotesField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ContactPhone> PhonesField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int OrgId {
            get {
                return this.OrgIdField;
            }
            set {
                if ((this.OrgIdField.Equals(value) != true)) {
                    this.OrgIdField = value;
                    this.RaisePropertyChanged("OrgId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string OrgName {
            get {
                return this.OrgNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OrgNameField, value) != true)) {
                    this.OrgNameField = value;
                    this.RaisePropertyChanged("OrgName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string Title {
            get {
                return this.TitleField;
            }
            set {
                if ((object.ReferenceEquals(this.TitleField, value) != true)) {
                    this.TitleField = value;
                    this.RaisePropertyChanged("Title");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string Affiliation {
            get {
                return this.AffiliationField;
            }
            set {
                if ((object.ReferenceEquals(this.AffiliationField, value) != true)) {
                    this.AffiliationField = value;
                    this.RaisePropertyChanged("Affiliation");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string Email {
            get {
                return this.EmailField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailField, value) != true)) {
                    this.EmailField = value;
                    this.RaisePropertyChanged("Email");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public string Notes {
            get {
                return this.NotesField;
            }
            set {
                if ((object.ReferenceEquals(this.NotesField, value) != true)) {
                    this.NotesField = value;
                    this.RaisePropertyChanged("Notes");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public System.Collections.Generic.List<ContactPhone> Phones {
            get {
                return this.PhonesField;
            }
            set {
                if ((object.ReferenceEquals(this.PhonesField, value) != true)) {
                    this.PhonesField = value;
                    this.RaisePropertyChanged("Phones");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ContactPhone", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class ContactPhone : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TypeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PhoneField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                if ((object.ReferenceEquals(this.TypeField, value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Phone {
            get {
                return this.PhoneField;
            }
            set {
                if ((object.ReferenceEquals(this.PhoneField, value) != true)) {
                    this.PhoneField = value;
                    this.RaisePropertyChanged("Phone");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResourceContactGroup", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class ResourceContactGroup : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TypeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ContactGroup GroupField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                if ((object.ReferenceEquals(this.TypeField, value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public ContactGroup Group {
            get {
                return this.GroupField;
            }
            set {
                if ((object.ReferenceEquals(this.GroupField, value) != true)) {
                    this.GroupField = value;
                    this.RaisePropertyChanged("Group");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ContactGroup", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class ContactGroup : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OrgIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrgNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<Contact> ContactsField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int OrgId {
            get {
                return this.OrgIdField;
            }
            set {
                if ((this.OrgIdField.Equals(value) != true)) {
                    this.OrgIdField = value;
                    this.RaisePropertyChanged("OrgId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string OrgName {
            get {
                return this.OrgNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OrgNameField, value) != true)) {
                    this.OrgNameField = value;
                    this.RaisePropertyChanged("OrgName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public System.Collections.Generic.List<Contact> Contacts {
            get {
                return this.ContactsField;
            }
            set {
                if ((object.ReferenceEquals(this.ContactsField, value) != true)) {
                    this.ContactsField = value;
                    this.RaisePropertyChanged("Contacts");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResourceContract", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class ResourceContract : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Contract ContractField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal? CostPerDayField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public Contract Contract {
            get {
                return this.ContractField;
            }
            set {
                if ((object.ReferenceEquals(this.ContractField, value) != true)) {
                    this.ContractField = value;
                    this.RaisePropertyChanged("Contract");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public decimal? CostPerDay {
            get {
                return this.CostPerDayField;
            }
            set {
                if ((this.CostPerDayField.Equals(value) != true)) {
                    this.CostPerDayField = value;
                    this.RaisePropertyChanged("CostPerDay");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Contract", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class Contract : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OrgIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrgNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<Link> LinksField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int OrgId {
            get {
                return this.OrgIdField;
            }
            set {
                if ((this.OrgIdField.Equals(value) != true)) {
                    this.OrgIdField = value;
                    this.RaisePropertyChanged("OrgId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string OrgName {
            get {
                return this.OrgNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OrgNameField, value) != true)) {
                    this.OrgNameField = value;
                    this.RaisePropertyChanged("OrgName");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public System.Collections.Generic.List<Link> Links {
            get {
                return this.LinksField;
            }
            set {
                if ((object.ReferenceEquals(this.LinksField, value) != true)) {
                    this.LinksField = value;
                    this.RaisePropertyChanged("Links");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Text", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class Text : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TypeField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TextMemberField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                if ((object.ReferenceEquals(this.TypeField, value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name="Text", Order=1)]
        public string TextMember {
            get {
                return this.TextMemberField;
            }
            set {
                if ((object.ReferenceEquals(this.TextMemberField, value) != true)) {
                    this.TextMemberField = value;
                    this.RaisePropertyChanged("TextMember");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomAttributeValue", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class CustomAttributeValue : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ValueField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string Value {
            get {
                return this.ValueField;
            }
            set {
                if ((object.ReferenceEquals(this.ValueField, value) != true)) {
                    this.ValueField = value;
                    this.RaisePropertyChanged("Value");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Link", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [System.SerializableAttribute()]
    public partial class Link : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AddressField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string Address {
            get {
                return this.AddressField;
            }
            set {
                if ((object.ReferenceEquals(this.AddressField, value) != true)) {
                    this.AddressField = value;
                    this.RaisePropertyChanged("Address");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.ptaccenter.org/Iris.Core.Api.V1", ConfigurationName="IrisWebServiceV1.WebService")]
    internal interface WebService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetInstance", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetInstanceResponse")]
        Instance GetInstance();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetInstance", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetInstanceResponse")]
        System.Threading.Tasks.Task<Instance> GetInstanceAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetOrgs", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetOrgsResponse")]
        System.Collections.Generic.List<Org> GetOrgs();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetOrgs", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetOrgsResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<Org>> GetOrgsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceHeaders", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceHeadersResponse")]
        ResourceHeaderSet GetResourceHeaders(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceHeaders", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceHeadersResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSet> GetResourceHeadersAsync(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceHeadersByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceHeadersByOrgResponse")]
        ResourceHeaderSet GetResourceHeadersByOrg(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceHeadersByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceHeadersByOrgResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSet> GetResourceHeadersByOrgAsync(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourceHeaders", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourceHeadersResponse")]
        ResourceHeaderSet SearchResourceHeaders(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourceHeaders", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourceHeadersResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSet> SearchResourceHeadersAsync(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourceHeadersByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourceHeadersByOrgResponse")]
        ResourceHeaderSet SearchResourceHeadersByOrg(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourceHeadersByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourceHeadersByOrgResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSet> SearchResourceHeadersByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourceHeadersAdvanced", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourceHeadersAdvancedResponse")]
        ResourceHeaderSet SearchResourceHeadersAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourceHeadersAdvanced", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourceHeadersAdvancedResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSet> SearchResourceHeadersAdvancedAsync(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResources", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourcesResponse")]
        ResourceSet GetResources(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResources", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourcesResponse")]
        System.Threading.Tasks.Task<ResourceSet> GetResourcesAsync(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourcesByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourcesByOrgResponse")]
        ResourceSet GetResourcesByOrg(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourcesByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourcesByOrgResponse")]
        System.Threading.Tasks.Task<ResourceSet> GetResourcesByOrgAsync(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResources", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourcesResponse")]
        ResourceSet SearchResources(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResources", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourcesResponse")]
        System.Threading.Tasks.Task<ResourceSet> SearchResourcesAsync(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourcesByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourcesByOrgResponse")]
        ResourceSet SearchResourcesByOrg(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourcesByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourcesByOrgResponse")]
        System.Threading.Tasks.Task<ResourceSet> SearchResourcesByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourcesAdvanced", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourcesAdvancedResponse")]
        ResourceSet SearchResourcesAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourcesAdvanced", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/SearchResourcesAdvancedResponse")]
        System.Threading.Tasks.Task<ResourceSet> SearchResourcesAdvancedAsync(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResource", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceResponse")]
        Resource GetResource(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResource", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceResponse")]
        System.Threading.Tasks.Task<Resource> GetResourceAsync(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceDefinition", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceDefinitionResponse")]
        Belrelin.Core.Api.V2.DefinitionResourceDto GetResourceDefinition(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceDefinition", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V1/WebService/GetResourceDefinitionResponse")]
        System.Threading.Tasks.Task<Belrelin.Core.Api.V2.DefinitionResourceDto> GetResourceDefinitionAsync(string id);
    }
}
