using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Iris.Core.IrisWebServiceV1
{
    [DebuggerStepThrough()]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    internal class WebServiceClient : ClientBase<WebService>, WebService
    {
        public WebServiceClient() 
        {
        }
        
        public WebServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public WebServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public WebServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public WebServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        public Instance GetInstance()
        {
            return base.Channel.GetInstance();
        }
        
        public System.Threading.Tasks.Task<Instance> GetInstanceAsync()
        {
            return base.Channel.GetInstanceAsync();
        }
        
        public List<Org> GetOrgs()
        {
            return base.Channel.GetOrgs();
        }
        
        public System.Threading.Tasks.Task<List<Org>> GetOrgsAsync()
        {
            return base.Channel.GetOrgsAsync();
        }
        
        public ResourceHeaderSet GetResourceHeaders(string sort, bool asc, int offset, int page)
        {
            return base.Channel.GetResourceHeaders(sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceHeaderSet> GetResourceHeadersAsync(string sort, bool asc, int offset, int page)
        {
            return base.Channel.GetResourceHeadersAsync(sort, asc, offset, page);
        }
        
        public ResourceHeaderSet GetResourceHeadersByOrg(string orgId, string sort, bool asc, int offset, int page)
        {
            return base.Channel.GetResourceHeadersByOrg(orgId, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceHeaderSet> GetResourceHeadersByOrgAsync(string orgId, string sort, bool asc, int offset, int page)
        {
            return base.Channel.GetResourceHeadersByOrgAsync(orgId, sort, asc, offset, page);
        }
        
        public ResourceHeaderSet SearchResourceHeaders(string query, string sort, bool asc, int offset, int page)
        {
            return base.Channel.SearchResourceHeaders(query, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceHeaderSet> SearchResourceHeadersAsync(string query, string sort, bool asc, int offset, int page)
        {
            return base.Channel.SearchResourceHeadersAsync(query, sort, asc, offset, page);
        }
        
        public ResourceHeaderSet SearchResourceHeadersByOrg(string orgId, string query, string sort, bool asc, int offset, int page)
        {
            return base.Channel.SearchResourceHeadersByOrg(orgId, query, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceHeaderSet> SearchResourceHeadersByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page)
        {
            return base.Channel.SearchResourceHeadersByOrgAsync(orgId, query, sort, asc, offset, page);
        }
        
        public ResourceHeaderSet SearchResourceHeadersAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page)
        {
            return base.Channel.SearchResourceHeadersAdvanced(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, serialNumber, ownerName, ownerDescription, manufacturerName, manufacturerDescription, modelName, modelDescription, hasDefinition, definitionName, definitionFemaId, definitionTier, definitionCategoryNameExact, definitionCategoryName, definitionMissionAreaNameExact, definitionMissionAreaName, definitionCoreCapabilityNameExact, definitionCoreCapabilityName, definitionKindNameExact, definitionKindName, definitionTypeNameExact, definitionTypeName, certificationName, certificationDescription, certificationNumber, certificationExpiresFrom, certificationExpiresTo, contactName, contactTitle, contactAffiliation, contactEmail, contactNotes, contractName, contractDescription, text, customAttributeValue, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceHeaderSet> SearchResourceHeadersAdvancedAsync(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page)
        {
            return base.Channel.SearchResourceHeadersAdvancedAsync(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, serialNumber, ownerName, ownerDescription, manufacturerName, manufacturerDescription, modelName, modelDescription, hasDefinition, definitionName, definitionFemaId, definitionTier, definitionCategoryNameExact, definitionCategoryName, definitionMissionAreaNameExact, definitionMissionAreaName, definitionCoreCapabilityNameExact, definitionCoreCapabilityName, definitionKindNameExact, definitionKindName, definitionTypeNameExact, definitionTypeName, certificationName, certificationDescription, certificationNumber, certificationExpiresFrom, certificationExpiresTo, contactName, contactTitle, contactAffiliation, contactEmail, contactNotes, contractName, contractDescription, text, customAttributeValue, sort, asc, offset, page);
        }
        
        public ResourceSet GetResources(string sort, bool asc, int offset, int page)
        {
            return base.Channel.GetResources(sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceSet> GetResourcesAsync(string sort, bool asc, int offset, int page)
        {
            return base.Channel.GetResourcesAsync(sort, asc, offset, page);
        }
        
        public ResourceSet GetResourcesByOrg(string orgId, string sort, bool asc, int offset, int page)
        {
            return base.Channel.GetResourcesByOrg(orgId, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceSet> GetResourcesByOrgAsync(string orgId, string sort, bool asc, int offset, int page)
        {
            return base.Channel.GetResourcesByOrgAsync(orgId, sort, asc, offset, page);
        }
        
        public ResourceSet SearchResources(string query, string sort, bool asc, int offset, int page)
        {
            return base.Channel.SearchResources(query, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceSet> SearchResourcesAsync(string query, string sort, bool asc, int offset, int page)
        {
            return base.Channel.SearchResourcesAsync(query, sort, asc, offset, page);
        }
        
        public ResourceSet SearchResourcesByOrg(string orgId, string query, string sort, bool asc, int offset, int page)
        {
            return base.Channel.SearchResourcesByOrg(orgId, query, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceSet> SearchResourcesByOrgAsync(string orgId, string query, string sort, bool asc, int offset, int page)
        {
            return base.Channel.SearchResourcesByOrgAsync(orgId, query, sort, asc, offset, page);
        }
        
        public ResourceSet SearchResourcesAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page)
        {
            return base.Channel.SearchResourcesAdvanced(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, serialNumber, ownerName, ownerDescription, manufacturerName, manufacturerDescription, modelName, modelDescription, hasDefinition, definitionName, definitionFemaId, definitionTier, definitionCategoryNameExact, definitionCategoryName, definitionMissionAreaNameExact, definitionMissionAreaName, definitionCoreCapabilityNameExact, definitionCoreCapabilityName, definitionKindNameExact, definitionKindName, definitionTypeNameExact, definitionTypeName, certificationName, certificationDescription, certificationNumber, certificationExpiresFrom, certificationExpiresTo, contactName, contactTitle, contactAffiliation, contactEmail, contactNotes, contractName, contractDescription, text, customAttributeValue, sort, asc, offset, page);
        }
        
        public System.Threading.Tasks.Task<ResourceSet> SearchResourcesAdvancedAsync(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page)
        {
            return base.Channel.SearchResourcesAdvancedAsync(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, serialNumber, ownerName, ownerDescription, manufacturerName, manufacturerDescription, modelName, modelDescription, hasDefinition, definitionName, definitionFemaId, definitionTier, definitionCategoryNameExact, definitionCategoryName, definitionMissionAreaNameExact, definitionMissionAreaName, definitionCoreCapabilityNameExact, definitionCoreCapabilityName, definitionKindNameExact, definitionKindName, definitionTypeNameExact, definitionTypeName, certificationName, certificationDescription, certificationNumber, certificationExpiresFrom, certificationExpiresTo, contactName, contactTitle, contactAffiliation, contactEmail, contactNotes, contractName, contractDescription, text, customAttributeValue, sort, asc, offset, page);
        }
        
        public Resource GetResource(string id)
        {
            return base.Channel.GetResource(id);
        }
        
        public System.Threading.Tasks.Task<Resource> GetResourceAsync(string id)
        {
            return base.Channel.GetResourceAsync(id);
        }

        public Belrelin.Core.Api.V2.DefinitionResourceDto GetResourceDefinition(string id)
        {
            return base.Channel.GetResourceDefinition(id);
        }

        public System.Threading.Tasks.Task<Belrelin.Core.Api.V2.DefinitionResourceDto> GetResourceDefinitionAsync(string id)
        {
            return base.Channel.GetResourceDefinitionAsync(id);
        }
    }
}
