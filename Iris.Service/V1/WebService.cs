/*
 * Exposes version-one read operations for instances, organisations and resources over a web
 * endpoint. Each call goes straight to the injected API service together with the caller's IP
 * address. List methods first turn their sort, direction, offset and page arguments into one
 * ordering object through the base class, then forward it unchanged. The advanced searches also
 * parse their text filters into typed values and bundle them into a ResourceQuery, so header and
 * full-resource searches accept the same filter set. Identifiers arrive as strings and are
 * converted to integers here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;

using Iris.Core.Api.V1;
using Iris.Core.Model;

using Miroro.Common.Core.Utility;
using Belrelin.Core.Model;
using Belrelin.Core.Api.V2;
using DefinitionResourceDto = Belrelin.Core.Api.V2.DefinitionResourceDto;

namespace Iris.Service.V1
{
	/// <summary>
	/// The Namespace on the service behaviour sets the XML namespace used in the service's WSDL
	/// metadata.
	/// </summary>
	[ServiceBehavior(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
	public class WebService : Service.WebService, Service.V1.IWebService
	{
		#region Private variables
		
		/// <summary>
		/// Holds the same instance that is passed to the base constructor, typed as this file's
		/// IApiService so the version-one calls below resolve against it.
		/// </summary>
		private readonly IApiService _apiServiceV1;

		#endregion

		#region Constructors

		/// <summary>
		/// One service instance is shared with the base class, which disposes it when the endpoint
		/// is disposed.
		/// </summary>
		public WebService(IApiService apiService)
			: base(apiService)
		{
			_apiServiceV1 = apiService;
		}

		#endregion

		#region Public instance methods

		public InstanceDto GetInstance()
		{
			// Every operation in this class passes the caller's IP address as its first argument.
			return _apiServiceV1.GetInstance(GetIpAddress());
		}

		public IList<OrgDto> GetOrgs()
		{
			// ToList copies the service result into a new list, which gives the IList that the
			// contract returns.
			return _apiServiceV1.GetOrgs(GetIpAddress()).ToList();
		}

		public ResourceHeaderSetDto GetResourceHeaders(string sort, bool asc, int offset, int page)
		{
			// The sort key is mapped by the base TranslateOrder, so sort "org", asc true, offset 0
			// and page 2 give a page-based request on Org.Name ascending, page 2.
			var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);

			return _apiServiceV1.GetResourceHeaders(
				GetIpAddress(),
				orderedOffset);
		}

		public ResourceHeaderSetDto GetResourceHeadersByOrg(
			string orgId,
			string sort, bool asc, int offset, int page)
		{
			var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);

			// Convert.ToInt32 turns a null orgId into 0 and throws FormatException on non-numeric
			// text.
			return _apiServiceV1.GetResourceHeaders(
				GetIpAddress(),
				Convert.ToInt32(orgId),
				orderedOffset);
		}

		public ResourceHeaderSetDto SearchResourceHeaders(string query, string sort, bool asc, int offset, int page)
		{
			var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);

			// The free-text query goes to the API service unchanged, with the same ordering rules
			// as the plain header list.
			return _apiServiceV1.SearchResourceHeaders(
				GetIpAddress(),
				query,
				orderedOffset);
		}

		public ResourceHeaderSetDto SearchResourceHeadersByOrg(
			string orgId, string query,
			string sort, bool asc, int offset, int page)
		{
			var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);

			// Unlike Convert.ToInt32 in GetResourceHeadersByOrg, int.Parse throws
			// ArgumentNullException when orgId is null.
			return _apiServiceV1.SearchResourceHeaders(
				GetIpAddress(),
				int.Parse(orgId),
				query,
				orderedOffset);
		}

		/// <summary>
		/// Returns headers only; SearchResourcesAdvanced takes the identical filter list and builds
		/// the same ResourceQuery but asks for full resources.
		/// </summary>
		public ResourceHeaderSetDto SearchResourceHeadersAdvanced(
			string orgIds,
			string name,
			string statusNameExact,
			string statusName,
			string isMutualAidReady,
			string homeLocationName,
			string homeLocationDescription,
			string homeLocationAddress,
			string homeLocationCity,
			string homeLocationCounty,
			string homeLocationStateOrProvince,
			string homeLocationPostalCode,
			string homeLocationResponseRegion,
			string presentLocationName,
			string presentLocationDescription,
			string presentLocationAddress,
			string presentLocationCity,
			string presentLocationCounty,
			string presentLocationStateOrProvince,
			string presentLocationPostalCode,
			string presentLocationResponseRegion,
			string serialNumber,
			string ownerName,
			string ownerDescription,
			string manufacturerName,
			string manufacturerDescription,
			string modelName,
			string modelDescription,
			string hasDefinition,
			string definitionName,
			string definitionFemaId,
			string definitionTier,
			string definitionCategoryNameExact,
			string definitionCategoryName,
			string definitionMissionAreaNameExact,
			string definitionMissionAreaName,
			string definitionCoreCapabilityNameExact,
			string definitionCoreCapabilityName,
			string definitionKindNameExact,
			string definitionKindName,
			string definitionTypeNameExact,
			string definitionTypeName,
			string certificationName,
			string certificationDescription,
			string certificationNumber,
			string certificationExpiresFrom,
			string certificationExpiresTo,
			string contactName,
			string contactTitle,
			string contactAffiliation,
			string contactEmail,
			string contactNotes,
			string contractName,
			string contractDescription,
			string text,
			string customAttributeValue,
			// Order and pagination
			string sort, bool asc, int offset, int page)
		{
			// orgIds is comma-separated, so "4,9" becomes [4, 9] and a blank value becomes an
			// empty list.
			var orgIdList = GetIntegerList(orgIds);
			// When given, the flags must read "true" or "false" in any letter case; blank becomes
			// null and other text throws FormatException.
			var isMutualAidReadyValue = GetNullableBoolean(isMutualAidReady);
			var hasDefinitionValue = GetNullableBoolean(hasDefinition);
			// The tier arrives as a number such as "2", is parsed to int and is later cast to the
			// Tier enum; an enum cast in C# does not check that the number names a defined member.
			var definitionTierValue = GetNullableInteger(definitionTier);
			// Both expiry bounds go through DateTime.Parse, so the accepted date formats follow
			// the server's current culture.
			var certificationExpiresFromValue = GetNullableDateTime(certificationExpiresFrom);
			var certificationExpiresToValue = GetNullableDateTime(certificationExpiresTo);

			// Arguments are positional and nearly all are strings, so they must follow the
			// ResourceQuery constructor's order exactly; a swapped pair still compiles.
			var resourceQuery = new ResourceQuery(
				orgIdList,
				name,
				statusNameExact,
				statusName,
				isMutualAidReadyValue,
				homeLocationName,
				homeLocationDescription,
				homeLocationAddress,
				homeLocationCity,
				homeLocationCounty,
				homeLocationStateOrProvince,
				homeLocationPostalCode,
				homeLocationResponseRegion,
				presentLocationName,
				presentLocationDescription,
				presentLocationAddress,
				presentLocationCity,
				presentLocationCounty,
				presentLocationStateOrProvince,
				presentLocationPostalCode,
				presentLocationResponseRegion,
				serialNumber,
				ownerName,
				ownerDescription,
				manufacturerName,
				manufacturerDescription,
				modelName,
				modelDescription,
				hasDefinitionValue,
				definitionName,
				definitionFemaId,
				definitionTierValue != null ? (Tier?)definitionTierValue : null,
				definitionCategoryNameExact,
				definitionCategoryName,
				definitionMissionAreaNameExact,
				definitionMissionAreaName,
				definitionCoreCapabilityNameExact,
				definitionCoreCapabilityName,
				definitionKindNameExact,
				definitionKindName,
				definitionTypeNameExact,
				definitionTypeName,
				certificationName,
				certificationDescription,
				certificationNumber,
				certificationExpiresFromValue,
				certificationExpiresToValue,
				contactName,
				contactTitle,
				contactAffiliation,
				contactEmail,
				contactNotes,
				contractName,
				contractDescription,
				text,
				customAttributeValue);

			var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);

			// Passing a ResourceQuery rather than a plain string picks the structured search
			// overload of SearchResourceHeaders.
			return _apiServiceV1.SearchResourceHeaders(GetIpAddress(), resourceQuery, orderedOffset);
		}

		/// <summary>
		/// Returns full resource records rather than headers, with the same ordering and paging
		/// rules as GetResourceHeaders.
		/// </summary>
		public ResourceSetDto GetResources(string sort, bool asc, int offset, int page)
		{
			var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);

			return _apiServiceV1.GetResources(GetIpAddress(), orderedOffset);
		}

		public ResourceSetDto GetResourcesByOrg(string orgId, string sort, bool asc, int offset, int page)
		{
			var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);

			// Convert.ToInt32 maps a null orgId to 0 instead of throwing.
			return _apiServiceV1.GetResources(GetIpAddress(), Convert.ToInt32(orgId), orderedOffset);
		}

		public ResourceSetDto SearchResources(string query, string sort, bool asc, int offset, int page)
		{
			var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);

			return _apiServiceV1.SearchResources(GetIpAddress(), query, orderedOffset);
		}

		public ResourceSetDto SearchResourcesByOrg(string orgId, string query, string sort, bool asc, int offset, int page)
		{
			var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);

			// int.Parse throws on a null or non-numeric orgId.
			return _apiServiceV1.SearchResources(GetIpAddress(), int.Parse(orgId), query, orderedOffset);
		}

		/// <summary>
		/// Mirrors SearchResourceHeadersAdvanced parameter for parameter. A new filter must be
		/// added to both methods and to ResourceQuery to keep them in step.
		/// </summary>
		public ResourceSetDto SearchResourcesAdvanced(
			string orgIds,
			string name,
			string statusNameExact,
			string statusName,
			string isMutualAidReady,
			string homeLocationName,
			string homeLocationDescription,
			string homeLocationAddress,
			string homeLocationCity,
			string homeLocationCounty,
			string homeLocationStateOrProvince,
			string homeLocationPostalCode,
			string homeLocationResponseRegion,
			string presentLocationName,
			string presentLocationDescription,
			string presentLocationAddress,
			string presentLocationCity,
			string presentLocationCounty,
			string presentLocationStateOrProvince,
			string presentLocationPostalCode,
			string presentLocationResponseRegion,
			string serialNumber,
			string ownerName,
			string ownerDescription,
			string manufacturerName,
			string manufacturerDescription,
			string modelName,
			string modelDescription,
			string hasDefinition,
			string definitionName,
			string definitionFemaId,
			string definitionTier,
			string definitionCategoryNameExact,
			string definitionCategoryName,
			string definitionMissionAreaNameExact,
			string definitionMissionAreaName,
			string definitionCoreCapabilityNameExact,
			string definitionCoreCapabilityName,
			string definitionKindNameExact,
			string definitionKindName,
			string definitionTypeNameExact,
			string definitionTypeName,
			string certificationName,
			string certificationDescription,
			string certificationNumber,
			string certificationExpiresFrom,
			string certificationExpiresTo,
			string contactName,
			string contactTitle,
			string contactAffiliation,
			string contactEmail,
			string contactNotes,
			string contractName,
			string contractDescription,
			string text,
			string customAttributeValue,
			// Order and pagination
			string sort, bool asc, int offset, int page)
		{
			// Parsing here follows the header search: blank flags, tier and dates become null, and
			// malformed text throws.
			var orgIdList = GetIntegerList(orgIds);
			var isMutualAidReadyValue = GetNullableBoolean(isMutualAidReady);
			var hasDefinitionValue = GetNullableBoolean(hasDefinition);
			var definitionTierValue = GetNullableInteger(definitionTier);
			var certificationExpiresFromValue = GetNullableDateTime(certificationExpiresFrom);
			var certificationExpiresToValue = GetNullableDateTime(certificationExpiresTo);

			var resourceQuery = new ResourceQuery(
				orgIdList,
				name,
				statusNameExact,
				statusName,
				isMutualAidReadyValue,
				homeLocationName,
				homeLocationDescription,
				homeLocationAddress,
				homeLocationCity,
				homeLocationCounty,
				homeLocationStateOrProvince,
				homeLocationPostalCode,
				homeLocationResponseRegion,
				presentLocationName,
				presentLocationDescription,
				presentLocationAddress,
				presentLocationCity,
				presentLocationCounty,
				presentLocationStateOrProvince,
				presentLocationPostalCode,
				presentLocationResponseRegion,
				serialNumber,
				ownerName,
				ownerDescription,
				manufacturerName,
				manufacturerDescription,
				modelName,
				modelDescription,
				hasDefinitionValue,
				definitionName,
				definitionFemaId,
				definitionTierValue != null ? (Tier?)definitionTierValue : null,
				definitionCategoryNameExact,
				definitionCategoryName,
				definitionMissionAreaNameExact,
				definitionMissionAreaName,
				definitionCoreCapabilityNameExact,
				definitionCoreCapabilityName,
				definitionKindNameExact,
				definitionKindName,
				definitionTypeNameExact,
				definitionTypeName,
				certificationName,
				certificationDescription,
				certificationNumber,
				certificationExpiresFromValue,
				certificationExpiresToValue,
				contactName,
				contactTitle,
				contactAffiliation,
				contactEmail,
				contactNotes,
				contractName,
				contractDescription,
				text,
				customAttributeValue);

			var orderedOffset = GetOrderedOffset<Resource>(sort, asc, offset, page);

			// The structured query goes to SearchResources, so full records come back with the
			// same filters as the header search.
			return _apiServiceV1.SearchResources(GetIpAddress(), resourceQuery, orderedOffset);
		}

		public ResourceDto GetResource(string id)
		{
			// Convert.ToInt32 turns a null id into 0 rather than throwing.
			return _apiServiceV1.GetResource(GetIpAddress(), Convert.ToInt32(id));
		}

		/// <summary>
		/// The return type is the aliased DefinitionResourceDto, which the using alias at the top
		/// binds to the V2 API's type.
		/// </summary>
		public DefinitionResourceDto GetResourceDefinition(string id)
		{
			return _apiServiceV1.GetResourceDefinition(GetIpAddress(), Convert.ToInt32(id));
		}

		#endregion
	}
}
