namespace Iris.Core.IrisWebServiceV2 {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.ptaccenter.org/Iris.Core.Api.V2", ConfigurationName="IrisWebServiceV2.WebService")]
    internal interface WebService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetInstance", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetInstanceResponse")]
        Instance GetInstance();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetInstance", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetInstanceResponse")]
        System.Threading.Tasks.Task<Instance> GetInstanceAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetOrgs", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetOrgsResponse")]
        System.Collections.Generic.List<Org> GetOrgs();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetOrgs", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetOrgsResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<Org>> GetOrgsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceHeaders", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceHeadersResponse")]
        ResourceHeaderSetDto GetResourceHeaders(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceHeaders", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceHeadersResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSetDto> GetResourceHeadersAsync(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceHeadersByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceHeadersByOrgResponse")]
        ResourceHeaderSetDto GetResourceHeadersByOrg(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceHeadersByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceHeadersByOrgResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSetDto> GetResourceHeadersByOrgAsync(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourceHeaders", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourceHeadersResponse")]
        ResourceHeaderSetDto SearchResourceHeaders(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourceHeaders", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourceHeadersResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSetDto> SearchResourceHeadersAsync(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourceHeadersByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourceHeadersByOrgResponse")]
        ResourceHeaderSetDto SearchResourceHeadersByOrg(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourceHeadersByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourceHeadersByOrgResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSetDto> SearchResourceHeadersByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourceHeadersAdvanced", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourceHeadersAdvancedResponse")]
        ResourceHeaderSetDto SearchResourceHeadersAdvanced(
                    string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady,
                    string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion,
                    string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion,
                    string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription,
                    string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName,
                    string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo,
                    string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes,
                    string contractName, string contractDescription, string text, string customAttributeValue,
                    string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourceHeadersAdvanced", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourceHeadersAdvancedResponse")]
        System.Threading.Tasks.Task<ResourceHeaderSetDto> SearchResourceHeadersAdvancedAsync(
                    string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady,
                    string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion,
                    string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion,
                    string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription,
                    string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName,
                    string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo,
                    string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes,
                    string contractName, string contractDescription, string text, string customAttributeValue,
                    string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResources", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourcesResponse")]
        ResourceSetDto GetResources(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResources", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourcesResponse")]
        System.Threading.Tasks.Task<ResourceSetDto> GetResourcesAsync(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourcesByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourcesByOrgResponse")]
        ResourceSetDto GetResourcesByOrg(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourcesByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourcesByOrgResponse")]
        System.Threading.Tasks.Task<ResourceSetDto> GetResourcesByOrgAsync(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResources", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourcesResponse")]
        ResourceSetDto SearchResources(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResources", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourcesResponse")]
        System.Threading.Tasks.Task<ResourceSetDto> SearchResourcesAsync(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourcesByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourcesByOrgResponse")]
        ResourceSetDto SearchResourcesByOrg(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourcesByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourcesByOrgResponse")]
        System.Threading.Tasks.Task<ResourceSetDto> SearchResourcesByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourcesAdvanced", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourcesAdvancedResponse")]
        ResourceSetDto SearchResourcesAdvanced(
                    string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady,
                    string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion,
                    string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion,
                    string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription,
                    string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName,
                    string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo,
                    string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes,
                    string contractName, string contractDescription, string text, string customAttributeValue,
                    string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourcesAdvanced", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchResourcesAdvancedResponse")]
        System.Threading.Tasks.Task<ResourceSetDto> SearchResourcesAdvancedAsync(
                    string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady,
                    string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion,
                    string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion,
                    string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription,
                    string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName,
                    string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo,
                    string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes,
                    string contractName, string contractDescription, string text, string customAttributeValue,
                    string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResource", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceResponse")]
        Resource GetResource(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResource", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceResponse")]
        System.Threading.Tasks.Task<Resource> GetResourceAsync(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceDefinition", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceDefinitionResponse")]
        ResourceDefinition GetResourceDefinition(string resourceId, string definitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceDefinition", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetResourceDefinitionResponse")]
        System.Threading.Tasks.Task<ResourceDefinition> GetResourceDefinitionAsync(string resourceId, string definitionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonHeaders", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonHeadersResponse")]
        PersonHeaderSetDto GetPersonHeaders(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonHeaders", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonHeadersResponse")]
        System.Threading.Tasks.Task<PersonHeaderSetDto> GetPersonHeadersAsync(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonHeadersByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonHeadersByOrgResponse")]
        PersonHeaderSetDto GetPersonHeadersByOrg(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonHeadersByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonHeadersByOrgResponse")]
        System.Threading.Tasks.Task<PersonHeaderSetDto> GetPersonHeadersByOrgAsync(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonHeaders", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonHeadersResponse")]
        PersonHeaderSetDto SearchPersonHeaders(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonHeaders", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonHeadersResponse")]
        System.Threading.Tasks.Task<PersonHeaderSetDto> SearchPersonHeadersAsync(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonHeadersByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonHeadersByOrgResponse")]
        PersonHeaderSetDto SearchPersonHeadersByOrg(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonHeadersByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonHeadersByOrgResponse")]
        System.Threading.Tasks.Task<PersonHeaderSetDto> SearchPersonHeadersByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonHeadersAdvanced", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonHeadersAdvancedResponse")]
        PersonHeaderSetDto SearchPersonHeadersAdvanced(
                    string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady,
                    string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion,
                    string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion,
                    string contactTitle, string contactAffiliation, string contactEmail,
                    string supervisorName, string supervisorTitle, string supervisorAffiliation, string supervisorEmail, string supervisorNotes,
                    string hasPosition, string positionName, string positionFemaId, string positionTier, string positionCategoryNameExact, string positionCategoryName, string positionMissionAreaNameExact, string positionMissionAreaName, string positionCoreCapabilityNameExact, string positionCoreCapabilityName, string positionTypeNameExact, string positionTypeName,
                    string contractName, string contractDescription,
                    string trainingTypeExact, string trainingType, string trainingName, string trainingDescription, string trainingNumber, string trainingExpiresFrom, string trainingExpiresTo,
                    string text, string customAttributeValue,
                    string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonHeadersAdvanced", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonHeadersAdvancedResponse")]
        System.Threading.Tasks.Task<PersonHeaderSetDto> SearchPersonHeadersAdvancedAsync(
                    string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady,
                    string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion,
                    string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion,
                    string contactTitle, string contactAffiliation, string contactEmail,
                    string supervisorName, string supervisorTitle, string supervisorAffiliation, string supervisorEmail, string supervisorNotes,
                    string hasPosition, string positionName, string positionFemaId, string positionTier, string positionCategoryNameExact, string positionCategoryName, string positionMissionAreaNameExact, string positionMissionAreaName, string positionCoreCapabilityNameExact, string positionCoreCapabilityName, string positionTypeNameExact, string positionTypeName,
                    string contractName, string contractDescription,
                    string trainingTypeExact, string trainingType, string trainingName, string trainingDescription, string trainingNumber, string trainingExpiresFrom, string trainingExpiresTo,
                    string text, string customAttributeValue,
                    string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonnel", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonnelResponse")]
        PersonSetDto GetPersonnel(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonnel", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonnelResponse")]
        System.Threading.Tasks.Task<PersonSetDto> GetPersonnelAsync(string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonnelByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonnelByOrgResponse")]
        PersonSetDto GetPersonnelByOrg(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonnelByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonnelByOrgResponse")]
        System.Threading.Tasks.Task<PersonSetDto> GetPersonnelByOrgAsync(string orgId, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonnel", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonnelResponse")]
        PersonSetDto SearchPersonnel(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonnel", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonnelResponse")]
        System.Threading.Tasks.Task<PersonSetDto> SearchPersonnelAsync(string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonnelByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonnelByOrgResponse")]
        PersonSetDto SearchPersonnelByOrg(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonnelByOrg", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonnelByOrgResponse")]
        System.Threading.Tasks.Task<PersonSetDto> SearchPersonnelByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonnelAdvanced", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonnelAdvancedResponse")]
        PersonSetDto SearchPersonnelAdvanced(
                    string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady,
                    string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion,
                    string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion,
                    string contactTitle, string contactAffiliation, string contactEmail,
                    string supervisorName, string supervisorTitle, string supervisorAffiliation, string supervisorEmail, string supervisorNotes,
                    string hasPosition, string positionName, string positionFemaId, string positionTier, string positionCategoryNameExact, string positionCategoryName, string positionMissionAreaNameExact, string positionMissionAreaName, string positionCoreCapabilityNameExact, string positionCoreCapabilityName, string positionTypeNameExact, string positionTypeName,
                    string contractName, string contractDescription,
                    string trainingTypeExact, string trainingType, string trainingName, string trainingDescription, string trainingNumber, string trainingExpiresFrom, string trainingExpiresTo,
                    string text, string customAttributeValue,
                    string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonnelAdvanced", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/SearchPersonnelAdvancedResponse")]
        System.Threading.Tasks.Task<PersonSetDto> SearchPersonnelAdvancedAsync(
                    string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady,
                    string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion,
                    string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion,
                    string contactTitle, string contactAffiliation, string contactEmail,
                    string supervisorName, string supervisorTitle, string supervisorAffiliation, string supervisorEmail, string supervisorNotes,
                    string hasPosition, string positionName, string positionFemaId, string positionTier, string positionCategoryNameExact, string positionCategoryName, string positionMissionAreaNameExact, string positionMissionAreaName, string positionCoreCapabilityNameExact, string positionCoreCapabilityName, string positionTypeNameExact, string positionTypeName,
                    string contractName, string contractDescription,
                    string trainingTypeExact, string trainingType, string trainingName, string trainingDescription, string trainingNumber, string trainingExpiresFrom, string trainingExpiresTo,
                    string text, string customAttributeValue,
                    string sort, bool asc, int offset, int page);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPerson", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonResponse")]
        Person GetPerson(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPerson", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonResponse")]
        System.Threading.Tasks.Task<Person> GetPersonAsync(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonPosition", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonPositionResponse")]
        PersonDefinition GetPersonPosition(string personId, string positionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonPosition", ReplyAction="http://www.ptaccenter.org/Iris.Core.Api.V2/WebService/GetPersonPositionResponse")]
        System.Threading.Tasks.Task<PersonDefinition> GetPersonPositionAsync(string personId, string positionId);
    }
}
namespace Iris.Core.Model {
    /// <summary>
    /// The status of an asset in relation to its deployability.
    /// </summary>
    public enum AssetStatusType : int {
        
        Available = 1,
        
        Committed = 2,
        
        [System.ComponentModel.DescriptionAttribute("In Use")]
        InUse = 3,
        
        [System.ComponentModel.DescriptionAttribute("Out Of Service")]
        OutOfService = 4,
        
        Decommissioned = 5,
        
        [System.ComponentModel.DescriptionAttribute("Temporarily Unavailable")]
        TemporarilyUnavailable = 6,
    }
    
    /// <summary>
    /// Kinds of text held for an asset, among them the instructions for;
    /// 1.) Request for use of an asset, 2.) Relinquishing (unassigning) an
    /// asset from an assignment, 3.) Sustaining an asset in the field,
    /// 4.) Reimbursing the owner of this asset for its use.
    /// </summary>
    public enum AssetTextType : int {
        
        Notes = 1,
        
        Restrictions = 2,
        
        [System.ComponentModel.DescriptionAttribute("Request Instructions")]
        RequestInstructions = 3,
        
        [System.ComponentModel.DescriptionAttribute("Release/Return Instructions")]
        ReleaseReturnInstructions = 4,
        
        [System.ComponentModel.DescriptionAttribute("Sustainability Instructions")]
        SustainabilityInstructions = 5,
        
        [System.ComponentModel.DescriptionAttribute("Reimbursement Instructions")]
        ReimbursementInstructions = 6,
    }
    
    /// <summary>
    /// Standard identifiers for Contact Types.
    /// </summary>
    public enum ContactTypeValue : int {
        
        Primary = 1,
        
        Deployment = 2,
    }
}
