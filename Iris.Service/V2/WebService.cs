/*
 * Exposes the version 2 WCF web service by turning each call's string and paging arguments into
 * typed values and passing them, with the caller's IP address, to one API service object. The same
 * set of operations repeats for two asset kinds, Resource and Person: list, list by org, free-text
 * search, search by org, advanced field search, and fetch one item or one of its definitions.
 * Every paged call first builds its sort and paging value with GetOrderedOffset for the same model
 * type it then passes to the API call. The generic type arguments on each API call choose the
 * model, the per-item DTO and the set DTO that comes back. The class declares no state of its own
 * beyond the API service reference given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Iris.Core.Api.V2;
using Iris.Core.Model;
using Miroro.Common.Core.Utility;
using Resource = Iris.Core.Model.Resource;
using Belrelin.Core.Model;

namespace Iris.Service.V2
{
    /// <summary>
    /// The Namespace value sets the XML namespace WCF puts on this service's contract and metadata,
    /// so changing it changes the namespace clients see.
    /// </summary>
    [ServiceBehavior(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
    public class WebService : Service.WebService, IWebService
    {
        /// <summary>
        /// Holds the same object that was handed to the base constructor, typed as this namespace's
        /// IApiService. Every method in this class routes its work through it.
        /// </summary>
        private readonly IApiService _apiServiceV2;

        /// <summary>
        /// The one apiService argument goes to the base class and to the field below, so base and
        /// derived code share a single service object.
        /// </summary>
        public WebService(IApiService apiService) : base(apiService)
        {
            _apiServiceV2 = apiService;
        }

        #region Instance

        /// <summary>
        /// GetIpAddress is evaluated on every call, and nothing here caches the result, so each
        /// request asks the service with its own caller address.
        /// </summary>
        public InstanceDto GetInstance()
        {
            return _apiServiceV2.GetInstance(GetIpAddress());
        }

        #endregion

        #region Orgs

        public IList<OrgDto> GetOrgs()
        {
            // ToList copies whatever sequence the API service returns into a new List to meet the
            // IList return type. Any deferred enumeration therefore runs here, inside this call.
            return _apiServiceV2.GetOrgs(GetIpAddress()).ToList();
        }

        #endregion

        #region Resources

        public ResourceHeaderSetDto GetResourceHeaders(string sort, bool asc, int offset, int page)
        {
            // Resource is used both here and as the first type argument of the API call. The
            // Person methods pair Person in both places the same way, so sort names and results
            // refer to one model type.
            var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);
            return _apiServiceV2.GetAssetHeaders<Resource, ResourceHeaderDto, ResourceHeaderSetDto>(GetIpAddress(), orderedOffset);
        }

        public ResourceHeaderSetDto GetResourceHeadersByOrg(string orgId, string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);
            // Convert.ToInt32 turns "42" into org 42, returns 0 for a null orgId, and throws
            // FormatException for text like "abc" or OverflowException past int range.
            return _apiServiceV2.GetAssetHeaders<Resource, ResourceHeaderDto, ResourceHeaderSetDto>(GetIpAddress(), Convert.ToInt32(orgId), orderedOffset);
        }

        public ResourceHeaderSetDto SearchResourceHeaders(string query, string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);
            // The query string is passed through as received, with no trimming or null check in
            // this method.
            return _apiServiceV2.SearchAssetHeaders<Resource, ResourceHeaderDto, ResourceHeaderSetDto>(GetIpAddress(), query, orderedOffset);
        }

        public ResourceHeaderSetDto SearchResourceHeadersByOrg(string orgId, string query, string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);
            // int.Parse treats non-numeric and overflowing text like Convert.ToInt32 does, but a
            // null orgId throws ArgumentNullException here, whereas the Get...ByOrg methods turn
            // null into org 0.
            return _apiServiceV2.SearchAssetHeaders<Resource, ResourceHeaderDto, ResourceHeaderSetDto>(GetIpAddress(), int.Parse(orgId), query, orderedOffset);
        }

        public ResourceHeaderSetDto SearchResourceHeadersAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page)
        {
            // Only the non-string filters are converted: org ids, the two yes/no flags, the tier
            // and the two expiry dates. All of these conversions run before the ResourceQuery is
            // built and before the API service is called.
            var orgIdsList = GetIntegerList(orgIds);
            var isMutualAidReadyBoolean = GetNullableBoolean(isMutualAidReady);
            var hasDefinitionBoolean = GetNullableBoolean(hasDefinition);
            // The tier is read as an integer and cast to Tier? in the constructor call below. A C#
            // enum cast checks no range, so an input of "7" becomes (Tier)7 even if Tier has no
            // such member, while a null integer stays a null Tier?.
            var definitionTierTier = GetNullableInteger(definitionTier);
            var certificationExpiresFromDateTime = GetNullableDateTime(certificationExpiresFrom);
            var certificationExpiresToDateTime = GetNullableDateTime(certificationExpiresTo);
            // The ResourceQuery constructor takes dozens of positional arguments, most of them
            // strings. Swapping two neighbours, for example homeLocationCity and
            // homeLocationCounty, still compiles but filters on the wrong field, so the order here
            // must follow the constructor's order exactly.
            var resourceQuery = new ResourceQuery(orgIdsList, name, statusNameExact, statusName, isMutualAidReadyBoolean, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, serialNumber, ownerName, ownerDescription, manufacturerName, manufacturerDescription, modelName, modelDescription, hasDefinitionBoolean, definitionName, definitionFemaId, (Tier?)definitionTierTier, definitionCategoryNameExact, definitionCategoryName, definitionMissionAreaNameExact, definitionMissionAreaName, definitionCoreCapabilityNameExact, definitionCoreCapabilityName, definitionKindNameExact, definitionKindName, definitionTypeNameExact, definitionTypeName, certificationName, certificationDescription, certificationNumber, certificationExpiresFromDateTime, certificationExpiresToDateTime, contactName, contactTitle, contactAffiliation, contactEmail, contactNotes, contractName, contractDescription, text, customAttributeValue);
            var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);
            // Uses the query-object overload of SearchAssetHeaders with header DTO type arguments.
            // SearchResourcesAdvanced builds the same query but calls SearchAssets instead.
            return _apiServiceV2.SearchAssetHeaders<Resource, ResourceHeaderDto, ResourceHeaderSetDto>(GetIpAddress(), resourceQuery, orderedOffset);
        }

        public ResourceSetDto GetResources(string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);
            // GetAssets with ResourceDto and ResourceSetDto returns full items. The matching
            // GetResourceHeaders call differs only in its DTO type arguments and the method name.
            return _apiServiceV2.GetAssets<Resource, ResourceDto, ResourceSetDto>(GetIpAddress(), orderedOffset);
        }

        public ResourceSetDto GetResourcesByOrg(string orgId, string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);
            // orgId goes through Convert.ToInt32, so a null becomes org 0, as in
            // GetResourceHeadersByOrg.
            return _apiServiceV2.GetAssets<Resource, ResourceDto, ResourceSetDto>(GetIpAddress(), Convert.ToInt32(orgId), orderedOffset);
        }

        public ResourceSetDto SearchResources(string query, string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);
            return _apiServiceV2.SearchAssets<Resource, ResourceDto, ResourceSetDto>(GetIpAddress(), query, orderedOffset);
        }

        public ResourceSetDto SearchResourcesByOrg(string orgId, string query, string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);
            // int.Parse here throws on a null orgId, unlike Convert.ToInt32 in GetResourcesByOrg.
            return _apiServiceV2.SearchAssets<Resource, ResourceDto, ResourceSetDto>(GetIpAddress(), int.Parse(orgId), query, orderedOffset);
        }

        /// <summary>
        /// Takes the same parameters in the same order as SearchResourceHeadersAdvanced and builds
        /// an identical ResourceQuery. Only the final API call and the return type differ, so
        /// adding or moving a filter means editing both methods and both constructor calls.
        /// </summary>
        public ResourceSetDto SearchResourcesAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, string hasDefinition, string definitionName, string definitionFemaId, string definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName, string certificationName, string certificationDescription, string certificationNumber, string certificationExpiresFrom, string certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text, string customAttributeValue, string sort, bool asc, int offset, int page)
        {
            var orgIdsList = GetIntegerList(orgIds);
            var isMutualAidReadyBoolean = GetNullableBoolean(isMutualAidReady);
            var hasDefinitionBoolean = GetNullableBoolean(hasDefinition);
            var definitionTierTier = GetNullableInteger(definitionTier);
            var certificationExpiresFromDateTime = GetNullableDateTime(certificationExpiresFrom);
            var certificationExpiresToDateTime = GetNullableDateTime(certificationExpiresTo);
            // Same positional argument list as the header variant; keep the two in step with the
            // ResourceQuery constructor.
            var resourceQuery = new ResourceQuery(orgIdsList, name, statusNameExact, statusName, isMutualAidReadyBoolean, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, serialNumber, ownerName, ownerDescription, manufacturerName, manufacturerDescription, modelName, modelDescription, hasDefinitionBoolean, definitionName, definitionFemaId, (Tier?)definitionTierTier, definitionCategoryNameExact, definitionCategoryName, definitionMissionAreaNameExact, definitionMissionAreaName, definitionCoreCapabilityNameExact, definitionCoreCapabilityName, definitionKindNameExact, definitionKindName, definitionTypeNameExact, definitionTypeName, certificationName, certificationDescription, certificationNumber, certificationExpiresFromDateTime, certificationExpiresToDateTime, contactName, contactTitle, contactAffiliation, contactEmail, contactNotes, contractName, contractDescription, text, customAttributeValue);
            var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);
            // SearchAssets with the query object returns full ResourceDto items in a
            // ResourceSetDto rather than headers.
            var resourceSetDto = _apiServiceV2.SearchAssets<Resource, ResourceDto, ResourceSetDto>(GetIpAddress(), resourceQuery, orderedOffset);
            return resourceSetDto;
        }

        public ResourceDto GetResource(string id)
        {
            // No paging applies to a single item. The id follows Convert.ToInt32 rules, so a null
            // id asks for item 0 and non-numeric text throws before the service is reached.
            return _apiServiceV2.GetAsset<Resource, ResourceDto>(GetIpAddress(), Convert.ToInt32(id));
        }

        public ResourceDefinitionDto GetResourceDefinition(string resourceId, string definitionId)
        {
            // Belrelin's Resource is written out in full because the alias at the top makes a bare
            // Resource mean Iris.Core.Model.Resource. Both ids are converted before the call, and
            // a bad resourceId throws before definitionId is read.
            return _apiServiceV2.GetAssetDefinition<Resource, Belrelin.Core.Model.Resource.DefinitionResource, ResourceDefinitionDto>(GetIpAddress(), Convert.ToInt32(resourceId), Convert.ToInt32(definitionId));
        }
        #endregion

        #region Personnel

        /// <summary>
        /// Personnel methods mirror the Resource ones, with Person as the model type and the Person
        /// DTO types in the API calls.
        /// </summary>
        public PersonHeaderSetDto GetPersonHeaders(string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Person>(sort, asc, offset, page);
            return _apiServiceV2.GetAssetHeaders<Person, PersonHeaderDto, PersonHeaderSetDto>(GetIpAddress(), orderedOffset);
        }

        public PersonHeaderSetDto GetPersonHeadersByOrg(string orgId, string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Person>(sort, asc, offset, page);
            // Convert.ToInt32 again, so a null orgId selects org 0 here as well.
            return _apiServiceV2.GetAssetHeaders<Person, PersonHeaderDto, PersonHeaderSetDto>(GetIpAddress(), Convert.ToInt32(orgId), orderedOffset);
        }

        public PersonHeaderSetDto SearchPersonHeaders(string query, string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Person>(sort, asc, offset, page);
            // The free-text query goes to the API service as received.
            return _apiServiceV2.SearchAssetHeaders<Person, PersonHeaderDto, PersonHeaderSetDto>(GetIpAddress(), query, orderedOffset);
        }

        public PersonHeaderSetDto SearchPersonHeadersByOrg(string orgId, string query, string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Person>(sort, asc, offset, page);
            // int.Parse, so a null orgId throws ArgumentNullException, matching
            // SearchResourceHeadersByOrg rather than GetPersonHeadersByOrg.
            return _apiServiceV2.SearchAssetHeaders<Person, PersonHeaderDto, PersonHeaderSetDto>(GetIpAddress(), int.Parse(orgId), query, orderedOffset);
        }

        /// <summary>
        /// The filter set differs from the Resource form. Contact filters start at contactTitle,
        /// with no contactName or contactNotes, and it adds supervisor, position and training
        /// filters in place of serial number, owner, manufacturer, model, definition and
        /// certification.
        /// </summary>
        public PersonHeaderSetDto SearchPersonHeadersAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string contactTitle, string contactAffiliation, string contactEmail, string supervisorName, string supervisorTitle, string supervisorAffiliation, string supervisorEmail, string supervisorNotes, string hasPosition, string positionName, string positionFemaId, string positionTier, string positionCategoryNameExact, string positionCategoryName, string positionMissionAreaNameExact, string positionMissionAreaName, string positionCoreCapabilityNameExact, string positionCoreCapabilityName, string positionTypeNameExact, string positionTypeName, string contractName, string contractDescription, string trainingTypeExact, string trainingType, string trainingName, string trainingDescription, string trainingNumber, string trainingExpiresFrom, string trainingExpiresTo, string text, string customAttributeValue, string sort, bool asc, int offset, int page)
        {
            var orgIdsList = GetIntegerList(orgIds);
            var isMutualAidReadyBoolean = GetNullableBoolean(isMutualAidReady);
            var hasPositionBoolean = GetNullableBoolean(hasPosition);
            // The position tier is cast to Tier? in the same way as the resource definition tier,
            // with the same lack of a range check.
            var positionTierTier = GetNullableInteger(positionTier);
            var trainingExpiresFromDateTime = GetNullableDateTime(trainingExpiresFrom);
            var trainingExpiresToDateTime = GetNullableDateTime(trainingExpiresTo);
            // Positional PersonQuery arguments; the order must track the PersonQuery constructor,
            // and SearchPersonnelAdvanced repeats the same list.
            var personQuery = new PersonQuery(orgIdsList, name, statusNameExact, statusName, isMutualAidReadyBoolean, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, contactTitle, contactAffiliation, contactEmail, supervisorName, supervisorTitle, supervisorAffiliation, supervisorEmail, supervisorNotes, hasPositionBoolean, positionName, positionFemaId, (Tier?)positionTierTier, positionCategoryNameExact, positionCategoryName, positionMissionAreaNameExact, positionMissionAreaName, positionCoreCapabilityNameExact, positionCoreCapabilityName, positionTypeNameExact, positionTypeName, contractName, contractDescription, trainingTypeExact, trainingType, trainingName, trainingDescription, trainingNumber, trainingExpiresFromDateTime, trainingExpiresToDateTime, text, customAttributeValue);
            var orderedOffset = GetOrderedOffset<Person>(sort, asc, offset, page);
            // The header variant; it differs from SearchPersonnelAdvanced only in calling
            // SearchAssetHeaders with PersonHeaderDto and PersonHeaderSetDto.
            return _apiServiceV2.SearchAssetHeaders<Person, PersonHeaderDto, PersonHeaderSetDto>(GetIpAddress(), personQuery, orderedOffset);
        }

        public PersonSetDto GetPersonnel(string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Person>(sort, asc, offset, page);
            return _apiServiceV2.GetAssets<Person, PersonDto, PersonSetDto>(GetIpAddress(), orderedOffset);
        }

        public PersonSetDto GetPersonnelByOrg(string orgId, string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Person>(sort, asc, offset, page);
            // The by-org list for full Person items, using Convert.ToInt32 for orgId.
            return _apiServiceV2.GetAssets<Person, PersonDto, PersonSetDto>(GetIpAddress(), Convert.ToInt32(orgId), orderedOffset);
        }

        public PersonSetDto SearchPersonnel(string query, string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Person>(sort, asc, offset, page);
            return _apiServiceV2.SearchAssets<Person, PersonDto, PersonSetDto>(GetIpAddress(), query, orderedOffset);
        }

        public PersonSetDto SearchPersonnelByOrg(string orgId, string query, string sort, bool asc, int offset, int page)
        {
            var orderedOffset = GetOrderedOffset<Person>(sort, asc, offset, page);
            // int.Parse, as in the other Search...ByOrg methods.
            return _apiServiceV2.SearchAssets<Person, PersonDto, PersonSetDto>(GetIpAddress(), int.Parse(orgId), query, orderedOffset);
        }

        /// <summary>
        /// Parameter list identical to SearchPersonHeadersAdvanced; changes to the filters belong
        /// in both methods.
        /// </summary>
        public PersonSetDto SearchPersonnelAdvanced(string orgIds, string name, string statusNameExact, string statusName, string isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string contactTitle, string contactAffiliation, string contactEmail, string supervisorName, string supervisorTitle, string supervisorAffiliation, string supervisorEmail, string supervisorNotes, string hasPosition, string positionName, string positionFemaId, string positionTier, string positionCategoryNameExact, string positionCategoryName, string positionMissionAreaNameExact, string positionMissionAreaName, string positionCoreCapabilityNameExact, string positionCoreCapabilityName, string positionTypeNameExact, string positionTypeName, string contractName, string contractDescription, string trainingTypeExact, string trainingType, string trainingName, string trainingDescription, string trainingNumber, string trainingExpiresFrom, string trainingExpiresTo, string text, string customAttributeValue, string sort, bool asc, int offset, int page)
        {
            var orgIdsList = GetIntegerList(orgIds);
            var isMutualAidReadyBoolean = GetNullableBoolean(isMutualAidReady);
            var hasPositionBoolean = GetNullableBoolean(hasPosition);
            var positionTierTier = GetNullableInteger(positionTier);
            var trainingExpiresFromDateTime = GetNullableDateTime(trainingExpiresFrom);
            var trainingExpiresToDateTime = GetNullableDateTime(trainingExpiresTo);
            // Same positional order as the PersonQuery built in SearchPersonHeadersAdvanced.
            var personQuery = new PersonQuery(orgIdsList, name, statusNameExact, statusName, isMutualAidReadyBoolean, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion, contactTitle, contactAffiliation, contactEmail, supervisorName, supervisorTitle, supervisorAffiliation, supervisorEmail, supervisorNotes, hasPositionBoolean, positionName, positionFemaId, (Tier?)positionTierTier, positionCategoryNameExact, positionCategoryName, positionMissionAreaNameExact, positionMissionAreaName, positionCoreCapabilityNameExact, positionCoreCapabilityName, positionTypeNameExact, positionTypeName, contractName, contractDescription, trainingTypeExact, trainingType, trainingName, trainingDescription, trainingNumber, trainingExpiresFromDateTime, trainingExpiresToDateTime, text, customAttributeValue);
            var orderedOffset = GetOrderedOffset<Person>(sort, asc, offset, page);
            // Returns full PersonDto items in a PersonSetDto instead of headers.
            return _apiServiceV2.SearchAssets<Person, PersonDto, PersonSetDto>(GetIpAddress(), personQuery, orderedOffset);
        }

        public PersonDto GetPerson(string id)
        {
            // A single person by id, with no paging and the same null-to-0 conversion as
            // GetResource.
            return _apiServiceV2.GetAsset<Person, PersonDto>(GetIpAddress(), Convert.ToInt32(id));
        }

        public PersonDefinitionDto GetPersonPosition(string personId, string positionId)
        {
            // Uses Belrelin's DefinitionPosition as the definition type and returns
            // PersonDefinitionDto. positionId fills the slot where GetResourceDefinition passes
            // definitionId, and personId is converted first.
            return _apiServiceV2.GetAssetDefinition<Person, Belrelin.Core.Model.Position.DefinitionPosition, PersonDefinitionDto>(GetIpAddress(), Convert.ToInt32(personId), Convert.ToInt32(positionId));
        }

        #endregion
    }
}
