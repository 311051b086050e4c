namespace Iris.Core.IrisWebServiceV2 {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class WebServiceClient : System.ServiceModel.ClientBase<WebService>, WebService {
        
        public WebServiceClient() {
        }
        
        public WebServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WebServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public Instance GetInstance() {
            return base.Channel.GetInstance();
        }
        
        public System.Threading.Tasks.Task<Instance> GetInstanceAsync() {
            return base.Channel.GetInstanceAsync();
        }
        
        public System.Collections.Generic.List<Org> GetOrgs() {
            return base.Channel.GetOrgs();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<Org>> GetOrgsAsync() {
            return base.Channel.GetOrgsAsync();
        }
        
        public ResourceHeaderSetDto GetResourceHeaders(string sort, bool asc, int offset, int page) {
            return base.Channel.GetResourceHeaders(sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceHeaderSetDto> GetResourceHeadersAsync(string sort, bool asc, int offset, int page) {
            return base.Channel.GetResourceHeadersAsync(sort, asc, offset, page);
        }
        
        public ResourceHeaderSetDto GetResourceHeadersByOrg(string orgId, string sort, bool asc, int offset, int page) {
            return base.Channel.GetResourceHeadersByOrg(orgId, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceHeaderSetDto> GetResourceHeadersByOrgAsync(string orgId, string sort, bool asc, int offset, int page) {
            return base.Channel.GetResourceHeadersByOrgAsync(orgId, sort, asc, offset, page);
        }
        
        public ResourceHeaderSetDto SearchResourceHeaders(string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchResourceHeaders(query, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceHeaderSetDto> SearchResourceHeadersAsync(string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchResourceHeadersAsync(query, sort, asc, offset, page);
        }
        
        public ResourceHeaderSetDto SearchResourceHeadersByOrg(string orgId, string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchResourceHeadersByOrg(orgId, query, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceHeaderSetDto> SearchResourceHeadersByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchResourceHeadersByOrgAsync(orgId, query, sort, asc, offset, page);
        }
        
        public ResourceHeaderSetDto SearchResourceHeadersAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchResourceHeadersAdvanced(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, serialNumber, ownerName, ownerDescription, manufacturerName, manufacturerDescription, modelName, modelDescription, hasDefinition, definitionName, definitionFemaId, definitionTier, definitionCategoryNameExact, definitionCategoryName, definitionMissionAreaNameExact, definitionMissionAreaName, definitionCoreCapabilityNameExact, definitionCoreCapabilityName, definitionKindNameExact, definitionKindName, definitionTypeNameExact, definitionTypeName, certificationName, certificationDescription, certificationNumber, certificationExpiresFrom, certificationExpiresTo, contactName, contactTitle, contactAffiliation, contactEmail, contactNotes, contractName, contractDescription, text, customAttributeValue, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceHeaderSetDto> SearchResourceHeadersAdvancedAsync(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchResourceHeadersAdvancedAsync(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, serialNumber, ownerName, ownerDescription, manufacturerName, manufacturerDescription, modelName, modelDescription, hasDefinition, definitionName, definitionFemaId, definitionTier, definitionCategoryNameExact, definitionCategoryName, definitionMissionAreaNameExact, definitionMissionAreaName, definitionCoreCapabilityNameExact, definitionCoreCapabilityName, definitionKindNameExact, definitionKindName, definitionTypeNameExact, definitionTypeName, certificationName, certificationDescription, certificationNumber, certificationExpiresFrom, certificationExpiresTo, contactName, contactTitle, contactAffiliation, contactEmail, contactNotes, contractName, contractDescription, text, customAttributeValue, sort, asc, offset, page);
        }
        
        public ResourceSetDto GetResources(string sort, bool asc, int offset, int page) {
            return base.Channel.GetResources(sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceSetDto> GetResourcesAsync(string sort, bool asc, int offset, int page) {
            return base.Channel.GetResourcesAsync(sort, asc, offset, page);
        }
        
        public ResourceSetDto GetResourcesByOrg(string orgId, string sort, bool asc, int offset, int page) {
            return base.Channel.GetResourcesByOrg(orgId, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceSetDto> GetResourcesByOrgAsync(string orgId, string sort, bool asc, int offset, int page) {
            return base.Channel.GetResourcesByOrgAsync(orgId, sort, asc, offset, page);
        }
        
        public ResourceSetDto SearchResources(string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchResources(query, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceSetDto> SearchResourcesAsync(string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchResourcesAsync(query, sort, asc, offset, page);
        }
        
        public ResourceSetDto SearchResourcesByOrg(string orgId, string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchResourcesByOrg(orgId, query, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceSetDto> SearchResourcesByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchResourcesByOrgAsync(orgId, query, sort, asc, offset, page);
        }
        
        public ResourceSetDto SearchResourcesAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchResourcesAdvanced(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, serialNumber, ownerName, ownerDescription, manufacturerName, manufacturerDescription, modelName, modelDescription, hasDefinition, definitionName, definitionFemaId, definitionTier, definitionCategoryNameExact, definitionCategoryName, definitionMissionAreaNameExact, definitionMissionAreaName, definitionCoreCapabilityNameExact, definitionCoreCapabilityName, definitionKindNameExact, definitionKindName, definitionTypeNameExact, definitionTypeName, certificationName, certificationDescription, certificationNumber, certificationExpiresFrom, certificationExpiresTo, contactName, contactTitle, contactAffiliation, contactEmail, contactNotes, contractName, contractDescription, text, customAttributeValue, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceSetDto> SearchResourcesAdvancedAsync(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchResourcesAdvancedAsync(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, serialNumber, ownerName, ownerDescription, manufacturerName, manufacturerDescription, modelName, modelDescription, hasDefinition, definitionName, definitionFemaId, definitionTier, definitionCategoryNameExact, definitionCategoryName, definitionMissionAreaNameExact, definitionMissionAreaName, definitionCoreCapabilityNameExact, definitionCoreCapabilityName, definitionKindNameExact, definitionKindName, definitionTypeNameExact, definitionTypeName, certificationName, certificationDescription, certificationNumber, certificationExpiresFrom, certificationExpiresTo, contactName, contactTitle, contactAffiliation, contactEmail, contactNotes, contractName, contractDescription, text, customAttributeValue, sort, asc, offset, page);
        }
        
        public Resource GetResource(string id) {
            return base.Channel.GetResource(id);
        }
        
        public System.Threading.Tasks.Task<Resource> GetResourceAsync(string id) {
            return base.Channel.GetResourceAsync(id);
        }
        
        public ResourceDefinition GetResourceDefinition(string resourceId, string definitionId) {
            return base.Channel.GetResourceDefinition(resourceId, definitionId);
        }
        
        public System.Threading.Tasks.Task<ResourceDefinition> GetResourceDefinitionAsync(string resourceId, string definitionId) {
            return base.Channel.GetResourceDefinitionAsync(resourceId, definitionId);
        }
        
        public PersonHeaderSetDto GetPersonHeaders(string sort, bool asc, int offset, int page) {
            return base.Channel.GetPersonHeaders(sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<PersonHeaderSetDto> GetPersonHeadersAsync(string sort, bool asc, int offset, int page) {
            return base.Channel.GetPersonHeadersAsync(sort, asc, offset, page);
        }
        
        public PersonHeaderSetDto GetPersonHeadersByOrg(string orgId, string sort, bool asc, int offset, int page) {
            return base.Channel.GetPersonHeadersByOrg(orgId, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<PersonHeaderSetDto> GetPersonHeadersByOrgAsync(string orgId, string sort, bool asc, int offset, int page) {
            return base.Channel.GetPersonHeadersByOrgAsync(orgId, sort, asc, offset, page);
        }
        
        public PersonHeaderSetDto SearchPersonHeaders(string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchPersonHeaders(query, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<PersonHeaderSetDto> SearchPersonHeadersAsync(string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchPersonHeadersAsync(query, sort, asc, offset, page);
        }
        
        public PersonHeaderSetDto SearchPersonHeadersByOrg(string orgId, string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchPersonHeadersByOrg(orgId, query, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<PersonHeaderSetDto> SearchPersonHeadersByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchPersonHeadersByOrgAsync(orgId, query, sort, asc, offset, page);
        }
        
        public PersonHeaderSetDto SearchPersonHeadersAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string contactTitle, string contactAffiliation, string contactEmail, string supervisorName, string supervisorTitle, string supervisorAffiliation, string supervisorEmail, string supervisorNotes, string hasPosition, string positionName, string positionFemaId, string positionTier, string positionCategoryNameExact, string positionCategoryName, string positionMissionAreaNameExact, string positionMissionAreaName, string positionCoreCapabilityNameExact, string positionCoreCapabilityName, string positionTypeNameExact, string positionTypeName, string contractName, string contractDescription, string trainingTypeExact, string trainingType, string trainingName, string trainingDescription, string trainingNumber, string trainingExpiresFrom, string trainingExpiresTo, string text, string customAttributeValue, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchPersonHeadersAdvanced(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, contactTitle, contactAffiliation, contactEmail, supervisorName, supervisorTitle, supervisorAffiliation, supervisorEmail, supervisorNotes, hasPosition, positionName, positionFemaId, positionTier, positionCategoryNameExact, positionCategoryName, positionMissionAreaNameExact, positionMissionAreaName, positionCoreCapabilityNameExact, positionCoreCapabilityName, positionTypeNameExact, positionTypeName, contractName, contractDescription, trainingTypeExact, trainingType, trainingName, trainingDescription, trainingNumber, trainingExpiresFrom, trainingExpiresTo, text, customAttributeValue, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<PersonHeaderSetDto> SearchPersonHeadersAdvancedAsync(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string contactTitle, string contactAffiliation, string contactEmail, string supervisorName, string supervisorTitle, string supervisorAffiliation, string supervisorEmail, string supervisorNotes, string hasPosition, string positionName, string positionFemaId, string positionTier, string positionCategoryNameExact, string positionCategoryName, string positionMissionAreaNameExact, string positionMissionAreaName, string positionCoreCapabilityNameExact, string positionCoreCapabilityName, string positionTypeNameExact, string positionTypeName, string contractName, string contractDescription, string trainingTypeExact, string trainingType, string trainingName, string trainingDescription, string trainingNumber, string trainingExpiresFrom, string trainingExpiresTo, string text, string customAttributeValue, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchPersonHeadersAdvancedAsync(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, contactTitle, contactAffiliation, contactEmail, supervisorName, supervisorTitle, supervisorAffiliation, supervisorEmail, supervisorNotes, hasPosition, positionName, positionFemaId, positionTier, positionCategoryNameExact, positionCategoryName, positionMissionAreaNameExact, positionMissionAreaName, positionCoreCapabilityNameExact, positionCoreCapabilityName, positionTypeNameExact, positionTypeName, contractName, contractDescription, trainingTypeExact, trainingType, trainingName, trainingDescription, trainingNumber, trainingExpiresFrom, trainingExpiresTo, text, customAttributeValue, sort, asc, offset, page);
        }
        
        public PersonSetDto GetPersonnel(string sort, bool asc, int offset, int page) {
            return base.Channel.GetPersonnel(sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<PersonSetDto> GetPersonnelAsync(string sort, bool asc, int offset, int page) {
            return base.Channel.GetPersonnelAsync(sort, asc, offset, page);
        }
        
        public PersonSetDto GetPersonnelByOrg(string orgId, string sort, bool asc, int offset, int page) {
            return base.Channel.GetPersonnelByOrg(orgId, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<PersonSetDto> GetPersonnelByOrgAsync(string orgId, string sort, bool asc, int offset, int page) {
            return base.Channel.GetPersonnelByOrgAsync(orgId, sort, asc, offset, page);
        }
        
        public PersonSetDto SearchPersonnel(string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchPersonnel(query, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<PersonSetDto> SearchPersonnelAsync(string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchPersonnelAsync(query, sort, asc, offset, page);
        }
        
        public PersonSetDto SearchPersonnelByOrg(string orgId, string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchPersonnelByOrg(orgId, query, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<PersonSetDto> SearchPersonnelByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchPersonnelByOrgAsync(orgId, query, sort, asc, offset, page);
        }
        
        public PersonSetDto SearchPersonnelAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string contactTitle, string contactAffiliation, string contactEmail, string supervisorName, string supervisorTitle, string supervisorAffiliation, string supervisorEmail, string supervisorNotes, string hasPosition, string positionName, string positionFemaId, string positionTier, string positionCategoryNameExact, string positionCategoryName, string positionMissionAreaNameExact, string positionMissionAreaName, string positionCoreCapabilityNameExact, string positionCoreCapabilityName, string positionTypeNameExact, string positionTypeName, string contractName, string contractDescription, string trainingTypeExact, string trainingType, string trainingName, string trainingDescription, string trainingNumber, string trainingExpiresFrom, string trainingExpiresTo, string text, string customAttributeValue, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchPersonnelAdvanced(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, contactTitle, contactAffiliation, contactEmail, supervisorName, supervisorTitle, supervisorAffiliation, supervisorEmail, supervisorNotes, hasPosition, positionName, positionFemaId, positionTier, positionCategoryNameExact, positionCategoryName, positionMissionAreaNameExact, positionMissionAreaName, positionCoreCapabilityNameExact, positionCoreCapabilityName, positionTypeNameExact, positionTypeName, contractName, contractDescription, trainingTypeExact, trainingType, trainingName, trainingDescription, trainingNumber, trainingExpiresFrom, trainingExpiresTo, text, customAttributeValue, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<PersonSetDto> SearchPersonnelAdvancedAsync(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string contactTitle, string contactAffiliation, string contactEmail, string supervisorName, string supervisorTitle, string supervisorAffiliation, string supervisorEmail, string supervisorNotes, string hasPosition, string positionName, string positionFemaId, string positionTier, string positionCategoryNameExact, string positionCategoryName, string positionMissionAreaNameExact, string positionMissionAreaName, string positionCoreCapabilityNameExact, string positionCoreCapabilityName, string positionTypeNameExact, string positionTypeName, string contractName, string contractDescription, string trainingTypeExact, string trainingType, string trainingName, string trainingDescription, string trainingNumber, string trainingExpiresFrom, string trainingExpiresTo, string text, string customAttributeValue, string sort, bool asc, int offset, int page) {
            return base.Channel.SearchPersonnelAdvancedAsync(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, contactTitle, contactAffiliation, contactEmail, supervisorName, supervisorTitle, supervisorAffiliation, supervisorEmail, supervisorNotes, hasPosition, positionName, positionFemaId, positionTier, positionCategoryNameExact, positionCategoryName, positionMissionAreaNameExact, positionMissionAreaName, positionCoreCapabilityNameExact, positionCoreCapabilityName, positionTypeNameExact, positionTypeName, contractName, contractDescription, trainingTypeExact, trainingType, trainingName, trainingDescription, trainingNumber, trainingExpiresFrom, trainingExpiresTo, text, customAttributeValue, sort, asc, offset, page);
        }
        
        public Person GetPerson(string id) {
            return base.Channel.GetPerson(id);
        }
        
        public System.Threading.Tasks.Task<Person> GetPersonAsync(string id) {
            return base.Channel.GetPersonAsync(id);
        }
        
        public PersonDefinition GetPersonPosition(string personId, string positionId) {
            return base.Channel.GetPersonPosition(personId, positionId);
        }
        
        public System.Threading.Tasks.Task<PersonDefinition> GetPersonPositionAsync(string personId, string positionId) {
            return base.Channel.GetPersonPositionAsync(personId, positionId);
        }
    }
}
