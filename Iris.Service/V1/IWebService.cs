using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Iris.Core.Api.V1;
using Belrelin.Core.Api.V2;
using DefinitionResourceDto = Belrelin.Core.Api.V2.DefinitionResourceDto;

namespace Iris.Service.V1
{
	/// <summary>
	/// Provides an interface to the Web Service
	/// </summary>
	[ServiceContract(Name = "WebService", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
	// no base interfaces: Mono's WCF recurses without end over a contract's non-contract bases (the class has them through Service.WebService)
	public interface IWebService
	{ 
		/// <summary>
		/// Returns instance information
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "Instance")]
		InstanceDto GetInstance();

		/// <summary>
		/// Gets the organizations.
		/// </summary>
		/// <returns>Organizations</returns>
		[OperationContract]
		[WebGet(UriTemplate = "Org")]
		IList<OrgDto> GetOrgs();

		/// <summary>
		/// Gets the resource headers.
		/// </summary>
		/// <param name="sort">Column to sort by.</param>
		/// <param name="asc">If <c>true</c>, the sort is in ascending order, otherwise the sort is in descending order.</param>
		/// <param name="offset">Number of records to skip.</param>
		/// <param name="page">Number of records to return.</param>
		/// <returns>Resource header set.</returns>
		[OperationContract]
		[WebGet(UriTemplate = "Resource/Header?sort={sort}&asc={asc}&offset={offset}&page={page}")]
		ResourceHeaderSetDto GetResourceHeaders(string sort, bool asc, int offset, int page);

		/// <summary>
		/// Gets the resource headers by org.
		/// </summary>
		/// <param name="orgId">Organization identifier.</param>
		/// <param name="sort">Column to sort by.</param>
		/// <param name="asc">If <c>true</c>, the sort is in ascending order, otherwise the sort is in descending order.</param>
		/// <param name="offset">Number of records to skip.</param>
		/// <param name="page">Number of records to return.</param>
		/// <returns>Resource header set.</returns>
		[OperationContract]
		[WebGet(UriTemplate = "Org/{orgId}/Resource/Header?sort={sort}&asc={asc}&offset={offset}&page={page}")]
		ResourceHeaderSetDto GetResourceHeadersByOrg(string orgId, string sort, bool asc, int offset, int page);

		/// <summary>
		/// Gets the resource headers by query.
		/// </summary>
		/// <param name="query">Query.</param>
		/// <param name="sort">Column to sort by.</param>
		/// <param name="asc">If <c>true</c>, the sort is in ascending order, otherwise the sort is in descending order.</param>
		/// <param name="offset">Number of records to skip.</param>
		/// <param name="page">Number of records to return.</param>
		/// <returns>Resource header set.</returns>
		[OperationContract]
		[WebGet(UriTemplate = "Resource/Header/Search?query={query}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
		ResourceHeaderSetDto SearchResourceHeaders(string query, string sort, bool asc, int offset, int page);
		
		/// <summary>
		/// Gets the resource headers by org and query.
		/// </summary>
		/// <param name="orgId">Organization identifier.</param>
		/// <param name="query">Query.</param>
		/// <param name="sort">Column to sort by.</param>
		/// <param name="asc">If <c>true</c>, the sort is in ascending order, otherwise the sort is in descending order.</param>
		/// <param name="offset">Number of records to skip.</param>
		/// <param name="page">Number of records to return.</param>
		/// <returns>Resource header set.</returns>
		[OperationContract]
		[WebGet(UriTemplate = "Org/{orgId}/Resource/Header/Search?query={query}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
		ResourceHeaderSetDto SearchResourceHeadersByOrg(string orgId, string query, string sort, bool asc, int offset, int page);
		
		/// <summary>
		/// Gets the resource headers by query.
		/// </summary>
		/// <param name="orgIds">Organization identifiers (comma separated).</param>
		/// <param name="name">Resource name.</param>
		/// <param name="statusNameExact">Resource status name (exact match).</param>
		/// <param name="statusName">Resource status name.</param>
		/// <param name="isMutualAidReady">Is resource ready for mutual aid?</param>
		/// <param name="homeLocationName">Name of the home location.</param>
		/// <param name="homeLocationDescription">Description of the home location.</param>
		/// <param name="homeLocationAddress">Home location address.</param>
		/// <param name="homeLocationCity">Home location city.</param>
		/// <param name="homeLocationCounty">Home location county.</param>
		/// <param name="homeLocationStateOrProvince">Home location state or province.</param>
		/// <param name="homeLocationPostalCode">Home location postal code.</param>
		/// <param name="homeLocationResponseRegion">Home location response region.</param>
		/// <param name="presentLocationName">Name of the present location.</param>
		/// <param name="presentLocationDescription">Description of the present location.</param>
		/// <param name="presentLocationAddress">Present location address.</param>
		/// <param name="presentLocationCity">Present location city.</param>
		/// <param name="presentLocationCounty">Present location county.</param>
		/// <param name="presentLocationStateOrProvince">Present location state or province.</param>
		/// <param name="presentLocationPostalCode">Present location postal code.</param>
		/// <param name="presentLocationResponseRegion">Present location response region.</param>
		/// <param name="serialNumber">Resource serial number.</param>
		/// <param name="ownerName">Resource owner name.</param>
		/// <param name="ownerDescription">Resource owner description.</param>
		/// <param name="manufacturerName">Resource manufacturer name.</param>
		/// <param name="manufacturerDescription">Resource manufacturer description.</param>
		/// <param name="modelName">Resource model name.</param>
		/// <param name="modelDescription">Resource model description.</param>
		/// <param name="hasDefinition">Does the resource have a definition?</param>
		/// <param name="definitionName">Name of the defition.</param>
		/// <param name="definitionFemaId">Definition FEMA ID.</param>
		/// <param name="definitionTier">Definition tier.</param>
		/// <param name="definitionCategoryNameExact">Definition category name (exact match).</param>
		/// <param name="definitionCategoryName">Definition category name.</param>
		/// <param name="definitionMissionAreaNameExact">Definition mission area name (exact match).</param>
		/// <param name="definitionMissionAreaName">Definition mission area name.</param>
		/// <param name="definitionCoreCapabilityNameExact">Definition core capability name (exact match).</param>
		/// <param name="definitionCoreCapabilityName">Definition core capability name.</param>
		/// <param name="definitionKindNameExact">Definition kind name (exact match).</param>
		/// <param name="definitionKindName">Definition kind name.</param>
		/// <param name="definitionTypeNameExact">Definition type name (exact match).</param>
		/// <param name="definitionTypeName">Definition type name.</param>
		/// <param name="certificationName">Resource certification name.</param>
		/// <param name="certificationDescription">Resource certification description.</param>
		/// <param name="certificationNumber">Resource certification number.</param>
		/// <param name="certificationExpiresFrom">Start of date range that resource certification expires.</param>
		/// <param name="certificationExpiresTo">End of date range that resource certification expires.</param>
		/// <param name="contactName">Contact name.</param>
		/// <param name="contactTitle">Contact title.</param>
		/// <param name="contactAffiliation">Contact affiliation.</param>
		/// <param name="contactEmail">Contact email.</param>
		/// <param name="contactNotes">Contact notes.</param>
		/// <param name="contractName">Contract name.</param>
		/// <param name="contractDescription">Contract description.</param>
		/// <param name="text">Text to search for (full-text search).</param>
		/// <param name="customAttributeValue">Custom attribute value (JSON string, uses containment operator).</param>
		/// <param name="sort">Column to sort by.</param>
		/// <param name="asc">If <c>true</c>, the sort is in ascending order, otherwise the sort is in descending order.</param>
		/// <param name="offset">Number of records to skip.</param>
		/// <param name="page">Number of records to return.</param>
		/// <returns>Resource header set.</returns>
		[OperationContract]
		[WebGet(UriTemplate = "Resource/Header/SearchAdvanced?orgIds={orgIds}&name={name}&statusNameExact={statusNameExact}&statusName={statusName}&isMutualAidReady={isMutualAidReady}&homeLocationName={homeLocationName}&homeLocationDescription={homeLocationDescription}&homeLocationAddress={homeLocationAddress}&homeLocationCity={homeLocationCity}&homeLocationCounty={homeLocationCounty}&homeLocationStateOrProvince={homeLocationStateOrProvince}&homeLocationPostalCode={homeLocationPostalCode}&homeLocationResponseRegion={homeLocationResponseRegion}&presentLocationName={presentLocationName}&presentLocationDescription={presentLocationDescription}&presentLocationAddress={presentLocationAddress}&presentLocationCity={presentLocationCity}&presentLocationCounty={presentLocationCounty}&presentLocationStateOrProvince={presentLocationStateOrProvince}&presentLocationPostalCode={presentLocationPostalCode}&presentLocationResponseRegion={presentLocationResponseRegion}&serialNumber={serialNumber}&ownerName={ownerName}&ownerDescription={ownerDescription}&manufacturerName={manufacturerName}&manufacturerDescription={manufacturerDescription}&modelName={modelName}&modelDescription={modelDescription}&hasDefinition={hasDefinition}&definitionName={definitionName}&definitionFemaId={definitionFemaId}&definitionTier={definitionTier}&definitionCategoryNameExact={definitionCategoryNameExact}&definitionCategoryName={definitionCategoryName}&definitionMissionAreaNameExact={definitionMissionAreaNameExact}&definitionMissionAreaName={definitionMissionAreaName}&definitionCoreCapabilityNameExact={definitionCoreCapabilityNameExact}&definitionCoreCapabilityName={definitionCoreCapabilityName}&definitionKindNameExact={definitionKindNameExact}&definitionKindName={definitionKindName}&definitionTypeNameExact={definitionTypeNameExact}&definitionTypeName={definitionTypeName}&certificationName={certificationName}&certificationDescription={certificationDescription}&certificationNumber={certificationNumber}&certificationExpiresFrom={certificationExpiresFrom}&certificationExpiresTo={certificationExpiresTo}&contactName={contactName}&contactTitle={contactTitle}&contactAffiliation={contactAffiliation}&contactEmail={contactEmail}&contactNotes={contactNotes}&contractName={contractName}&contractDescription={contractDescription}&text={text}&customAttributeValue={customAttributeValue}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
		ResourceHeaderSetDto SearchResourceHeadersAdvanced(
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
			string sort,
			bool asc,
			int offset,
			int page);
		
		/// <summary>
		/// Gets the resources.
		/// </summary>
		/// <param name="sort">Column to sort by.</param>
		/// <param name="asc">If <c>true</c>, the sort is in ascending order, otherwise the sort is in descending order.</param>
		/// <param name="offset">Number of records to skip.</param>
		/// <param name="page">Number of records to return.</param>
		/// <returns>Resource set.</returns>
		[OperationContract]
		[WebGet(UriTemplate = "Resource?sort={sort}&asc={asc}&offset={offset}&page={page}")]
		ResourceSetDto GetResources(string sort, bool asc, int offset, int page);

		/// <summary>
		/// Gets the resources by org.
		/// </summary>
		/// <param name="orgId">Organization identifier.</param>
		/// <param name="sort">Column to sort by.</param>
		/// <param name="asc">If <c>true</c>, the sort is in ascending order, otherwise the sort is in descending order.</param>
		/// <param name="offset">Number of records to skip.</param>
		/// <param name="page">Number of records to return.</param>
		/// <returns>Resource set.</returns>
		[OperationContract]
		[WebGet(UriTemplate = "Org/{orgId}/Resource?sort={sort}&asc={asc}&offset={offset}&page={page}")]
		ResourceSetDto GetResourcesByOrg(string orgId, string sort, bool asc, int offset, int page);

		/// <summary>
		/// Gets the resources by query.
		/// </summary>
		/// <param name="query">Query.</param>
		/// <param name="sort">Column to sort by.</param>
		/// <param name="asc">If <c>true</c>, the sort is in ascending order, otherwise the sort is in descending order.</param>
		/// <param name="offset">Number of records to skip.</param>
		/// <param name="page">Number of records to return.</param>
		/// <returns>Resource set.</returns>
		[OperationContract]
		[WebGet(UriTemplate = "Resource/Search?query={query}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
		ResourceSetDto SearchResources(string query, string sort, bool asc, int offset, int page);

		/// <summary>
		/// Gets the resources by org and query.
		/// </summary>
		/// <param name="orgId">Organization identifier.</param>
		/// <param name="query">Query.</param>
		/// <param name="sort">Column to sort by.</param>
		/// <param name="asc">If <c>true</c>, the sort is in ascending order, otherwise the sort is in descending order.</param>
		/// <param name="offset">Number of records to skip.</param>
		/// <param name="page">Number of records to return.</param>
		/// <returns>Resource set.</returns>
		[OperationContract]
		[WebGet(UriTemplate = "Org/{orgId}/Resource/Search?query={query}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
		ResourceSetDto SearchResourcesByOrg(string orgId, string query, string sort, bool asc, int offset, int page);
		
		/// <summary>
		/// Gets the resources by query.
		/// </summary>
		/// <param name="orgIds">Organization identifiers (comma separated).</param>
		/// <param name="name">Resource name.</param>
		/// <param name="statusNameExact">Resource status name (exact match).</param>
		/// <param name="statusName">Resource status name.</param>
		/// <param name="isMutualAidReady">Is resource ready for mutual aid?</param>
		/// <param name="homeLocationName">Name of the home location.</param>
		/// <param name="homeLocationDescription">Description of the home location.</param>
		/// <param name="homeLocationAddress">Home location address.</param>
		/// <param name="homeLocationCity">Home location city.</param>
		/// <param name="homeLocationCounty">Home location county.</param>
		/// <param name="homeLocationStateOrProvince">Home location state or province.</param>
		/// <param name="homeLocationPostalCode">Home location postal code.</param>
		/// <param name="homeLocationResponseRegion">Home location response region.</param>
		/// <param name="presentLocationName">Name of the present location.</param>
		/// <param name="presentLocationDescription">Description of the present location.</param>
		/// <param name="presentLocationAddress">Present location address.</param>
		/// <param name="presentLocationCity">Present location city.</param>
		/// <param name="presentLocationCounty">Present location county.</param>
		/// <param name="presentLocationStateOrProvince">Present location state or province.</param>
		/// <param name="presentLocationPostalCode">Present location postal code.</param>
		/// <param name="presentLocationResponseRegion">Present location response region.</param>
		/// <param name="serialNumber">Resource serial number.</param>
		/// <param name="ownerName">Resource owner name.</param>
		/// <param name="ownerDescription">Resource owner description.</param>
		/// <param name="manufacturerName">Resource manufacturer name.</param>
		/// <param name="manufacturerDescription">Resource manufacturer description.</param>
		/// <param name="modelName">Resource model name.</param>
		/// <param name="modelDescription">Resource model description.</param>
		/// <param name="hasDefinition">Does the resource have a definition?</param>
		/// <param name="definitionName">Name of the defition.</param>
		/// <param name="definitionFemaId">Definition FEMA ID.</param>
		/// <param name="definitionTier">Definition tier.</param>
		/// <param name="definitionCategoryNameExact">Definition category name (exact match).</param>
		/// <param name="definitionCategoryName">Definition category name.</param>
		/// <param name="definitionMissionAreaNameExact">Definition mission area name (exact match).</param>
		/// <param name="definitionMissionAreaName">Definition mission area name.</param>
		/// <param name="definitionCoreCapabilityNameExact">Definition core capability name (exact match).</param>
		/// <param name="definitionCoreCapabilityName">Definition core capability name.</param>
		/// <param name="definitionKindNameExact">Definition kind name (exact match).</param>
		/// <param name="definitionKindName">Definition kind name.</param>
		/// <param name="definitionTypeNameExact">Definition type name (exact match).</param>
		/// <param name="definitionTypeName">Definition type name.</param>
		/// <param name="certificationName">Resource certification name.</param>
		/// <param name="certificationDescription">Resource certification description.</param>
		/// <param name="certificationNumber">Resource certification number.</param>
		/// <param name="certificationExpiresFrom">Start of date range that resource certification expires.</param>
		/// <param name="certificationExpiresTo">End of date range that resource certification expires.</param>
		/// <param name="contactName">Contact name.</param>
		/// <param name="contactTitle">Contact title.</param>
		/// <param name="contactAffiliation">Contact affiliation.</param>
		/// <param name="contactEmail">Contact email.</param>
		/// <param name="contactNotes">Contact notes.</param>
		/// <param name="contractName">Contract name.</param>
		/// <param name="contractDescription">Contract description.</param>
		/// <param name="text">Text to search for (full-text search).</param>
		/// <param name="customAttributeValue">Custom attribute value (JSON string, uses containment operator).</param>
		/// <param name="sort">Column to sort by.</param>
		/// <param name="asc">If <c>true</c>, the sort is in ascending order, otherwise the sort is in descending order.</param>
		/// <param name="offset">Number of records to skip.</param>
		/// <param name="page">Number of records to return.</param>
		/// <returns>Resource set.</returns>
		[OperationContract]
		[WebGet(UriTemplate = "Resource/SearchAdvanced?orgIds={orgIds}&name={name}&statusNameExact={statusNameExact}&statusName={statusName}&isMutualAidReady={isMutualAidReady}&homeLocationName={homeLocationName}&homeLocationDescription={homeLocationDescription}&homeLocationAddress={homeLocationAddress}&homeLocationCity={homeLocationCity}&homeLocationCounty={homeLocationCounty}&homeLocationStateOrProvince={homeLocationStateOrProvince}&homeLocationPostalCode={homeLocationPostalCode}&homeLocationResponseRegion={homeLocationResponseRegion}&presentLocationName={presentLocationName}&presentLocationDescription={presentLocationDescription}&presentLocationAddress={presentLocationAddress}&presentLocationCity={presentLocationCity}&presentLocationCounty={presentLocationCounty}&presentLocationStateOrProvince={presentLocationStateOrProvince}&presentLocationPostalCode={presentLocationPostalCode}&presentLocationResponseRegion={presentLocationResponseRegion}&serialNumber={serialNumber}&ownerName={ownerName}&ownerDescription={ownerDescription}&manufacturerName={manufacturerName}&manufacturerDescription={manufacturerDescription}&modelName={modelName}&modelDescription={modelDescription}&hasDefinition={hasDefinition}&definitionName={definitionName}&definitionFemaId={definitionFemaId}&definitionTier={definitionTier}&definitionCategoryNameExact={definitionCategoryNameExact}&definitionCategoryName={definitionCategoryName}&definitionMissionAreaNameExact={definitionMissionAreaNameExact}&definitionMissionAreaName={definitionMissionAreaName}&definitionCoreCapabilityNameExact={definitionCoreCapabilityNameExact}&definitionCoreCapabilityName={definitionCoreCapabilityName}&definitionKindNameExact={definitionKindNameExact}&definitionKindName={definitionKindName}&definitionTypeNameExact={definitionTypeNameExact}&definitionTypeName={definitionTypeName}&certificationName={certificationName}&certificationDescription={certificationDescription}&certificationNumber={certificationNumber}&certificationExpiresFrom={certificationExpiresFrom}&certificationExpiresTo={certificationExpiresTo}&contactName={contactName}&contactTitle={contactTitle}&contactAffiliation={contactAffiliation}&contactEmail={contactEmail}&contactNotes={contactNotes}&contractName={contractName}&contractDescription={contractDescription}&text={text}&customAttributeValue={customAttributeValue}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
		ResourceSetDto SearchResourcesAdvanced(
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
			string sort,
			bool asc,
			int offset,
			int page);

		/// <summary>
		/// Gets the resource by ID.
		/// </summary>
		/// <param name="id">Resource ID.</param>
		/// <returns>Resource.</returns>
		[OperationContract]
		[WebGet(UriTemplate = "Resource/{id}")]
		ResourceDto GetResource(string id);
		
		/// <summary>
		/// Gets the definition of a resource.
		/// </summary>
		/// <param name="id">Resource identifier.</param>
		/// <returns>Resource definition.</returns>
		[OperationContract]
		[WebGet(UriTemplate = "Resource/{id}/Definition")]
		DefinitionResourceDto GetResourceDefinition(string id);
	}
}
