namespace Iris.Core.IrisWebServiceV1 {
    using System.Runtime.Serialization;
    using System;
    
    
    public partial class Instance : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Identifier {
            get {
                return this.IdentifierField;
            }
            set {
                if ((object.ReferenceEquals(this.IdentifierField, value) != true)) {
                    this.IdentifierField = value;
                    this.RaisePropertyChanged("Identifier");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Environment {
            get {
                return this.EnvironmentField;
            }
            set {
                if ((object.ReferenceEquals(this.EnvironmentField, value) != true)) {
                    this.EnvironmentField = value;
                    this.RaisePropertyChanged("Environment");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MapUrl {
            get {
                return this.MapUrlField;
            }
            set {
                if ((object.ReferenceEquals(this.MapUrlField, value) != true)) {
                    this.MapUrlField = value;
                    this.RaisePropertyChanged("MapUrl");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MapEnabled {
            get {
                return this.MapEnabledField;
            }
            set {
                if ((this.MapEnabledField.Equals(value) != true)) {
                    this.MapEnabledField = value;
                    this.RaisePropertyChanged("MapEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HubWebsiteUrl {
            get {
                return this.HubWebsiteUrlField;
            }
            set {
                if ((object.ReferenceEquals(this.HubWebsiteUrlField, value) != true)) {
                    this.HubWebsiteUrlField = value;
                    this.RaisePropertyChanged("HubWebsiteUrl");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HubWebsiteName {
            get {
                return this.HubWebsiteNameField;
            }
            set {
                if ((object.ReferenceEquals(this.HubWebsiteNameField, value) != true)) {
                    this.HubWebsiteNameField = value;
                    this.RaisePropertyChanged("HubWebsiteName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsShowingQuickStartGuide {
            get {
                return this.IsShowingQuickStartGuideField;
            }
            set {
                if ((this.IsShowingQuickStartGuideField.Equals(value) != true)) {
                    this.IsShowingQuickStartGuideField = value;
                    this.RaisePropertyChanged("IsShowingQuickStartGuide");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string QuickStartGuideSlug {
            get {
                return this.QuickStartGuideSlugField;
            }
            set {
                if ((object.ReferenceEquals(this.QuickStartGuideSlugField, value) != true)) {
                    this.QuickStartGuideSlugField = value;
                    this.RaisePropertyChanged("QuickStartGuideSlug");
                }
            }
        }
    }
    
    
    public partial class Org : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id {
            get {
                return this.IdField;
            }
            set {
                if ((object.ReferenceEquals(this.IdField, value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
    }
    
    
    public partial class ResourceHeaderSet : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ResourceHeader[] ResourceHeaders {
            get {
                return this.ResourceHeadersField;
            }
            set {
                if ((object.ReferenceEquals(this.ResourceHeadersField, value) != true)) {
                    this.ResourceHeadersField = value;
                    this.RaisePropertyChanged("ResourceHeaders");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TotalResults {
            get {
                return this.TotalResultsField;
            }
            set {
                if ((this.TotalResultsField.Equals(value) != true)) {
                    this.TotalResultsField = value;
                    this.RaisePropertyChanged("TotalResults");
                }
            }
        }
    }
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0"), System.SerializableAttribute(), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.provider.example/Iris.Core.Api.V1")]
    public partial class ResourceHeader {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ResourceId;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string OrgId;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string OrgName;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string OrgResourceNumber;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ResourceName;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ResourceDescription;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Status;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string[] StatusValues;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public bool? IsMutualAidReady;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Tier;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Type;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string[] Kinds;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string[] PrimaryKinds;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string[] Categories;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string[] PrimaryCategories;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string[] CoreCapabilities;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string[] HomeJurisdictions;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string[] HomeResponseRegions;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string[] PresentJurisdictions;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string[] PresentResponseRegions;
    }
    
    
    public partial class ResourceSet : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Resource[] Resources {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TotalResults {
            get {
                return this.TotalResultsField;
            }
            set {
                if ((this.TotalResultsField.Equals(value) != true)) {
                    this.TotalResultsField = value;
                    this.RaisePropertyChanged("TotalResults");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0"), System.SerializableAttribute(), System.Diagnostics.DebuggerStepThroughAttribute(), System.ComponentModel.DesignerCategoryAttribute("code"), System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.provider.example/Iris.Core.Api.V1")]
    public partial class Resource {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Id;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string OrgId;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string OrgName;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string OrgResourceNumber;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Name;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Description;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Status;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string[] StatusValues;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public bool? IsMutualAidReady;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public bool? IsAssigned;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.DateTime? ModifiedOn;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Belrelin.Core.Api.V2.DefinitionResourceDto Definition;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ResourceHomeLocation HomeLocation;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ResourcePresentLocation PresentLocation;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ResourceSerialNumber SerialNumber;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ResourceOwner Owner;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ResourceManufacturer Manufacturer;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Model;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ResourceCertification[] Certifications;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ResourceContact[] Contacts;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ResourceContract[] Contracts;
    }
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.provider.example/Iris.Core.Api.V1", ConfigurationName="IrisWebServiceV1.WebService")]
    internal interface WebService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetInstance", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetInstanceResponse")]
        Instance GetInstance();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetInstance", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetInstanceResponse")]
        System.Threading.Tasks.Task<Instance> GetInstanceAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetOrgs", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetOrgsResponse")]
        System.Collections.Generic.List<Org> GetOrgs();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetOrgs", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetOrgsResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<Org>> GetOrgsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceHeaders", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceHeadersResponse")]
        ResourceHeaderSet GetResourceHeaders(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceHeaders", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceHeadersResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSet> GetResourceHeadersAsync(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceHeadersByOrg", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceHeadersByOrgResponse")]
        ResourceHeaderSet GetResourceHeadersByOrg(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceHeadersByOrg", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceHeadersByOrgResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSet> GetResourceHeadersByOrgAsync(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourceHeaders", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourceHeadersResponse")]
        ResourceHeaderSet SearchResourceHeaders(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourceHeaders", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourceHeadersResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSet> SearchResourceHeadersAsync(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourceHeadersByOrg", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourceHeadersByOrgResponse")]
        ResourceHeaderSet SearchResourceHeadersByOrg(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourceHeadersByOrg", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourceHeadersByOrgResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSet> SearchResourceHeadersByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourceHeadersAdvanced", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourceHeadersAdvancedResponse")]
        ResourceHeaderSet SearchResourceHeadersAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourceHeadersAdvanced", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourceHeadersAdvancedResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSet> SearchResourceHeadersAdvancedAsync(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResources", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourcesResponse")]
        ResourceSet GetResources(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResources", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourcesResponse")]
        System.Threading.Tasks.Task<ResourceSet> GetResourcesAsync(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourcesByOrg", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourcesByOrgResponse")]
        ResourceSet GetResourcesByOrg(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourcesByOrg", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourcesByOrgResponse")]
        System.Threading.Tasks.Task<ResourceSet> GetResourcesByOrgAsync(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResources", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourcesResponse")]
        ResourceSet SearchResources(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResources", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourcesResponse")]
        System.Threading.Tasks.Task<ResourceSet> SearchResourcesAsync(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourcesByOrg", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourcesByOrgResponse")]
        ResourceSet SearchResourcesByOrg(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourcesByOrg", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourcesByOrgResponse")]
        System.Threading.Tasks.Task<ResourceSet> SearchResourcesByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourcesAdvanced", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourcesAdvancedResponse")]
        ResourceSet SearchResourcesAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourcesAdvanced", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/SearchResourcesAdvancedResponse")]
        System.Threading.Tasks.Task<ResourceSet> SearchResourcesAdvancedAsync(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResource", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceResponse")]
        Resource GetResource(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResource", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceResponse")]
        System.Threading.Tasks.Task<Resource> GetResourceAsync(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceDefinition", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceDefinitionResponse")]
        Belrelin.Core.Api.V2.DefinitionResourceDto GetResourceDefinition(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceDefinition", ReplyAction="http://www.provider.example/Iris.Core.Api.V1/WebService/GetResourceDefinitionResponse")]
        System.Threading.Tasks.Task<Belrelin.Core.Api.V2.DefinitionResourceDto> GetResourceDefinitionAsync(string id);
    }
}
