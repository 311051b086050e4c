/*
 * Declares the V2 WCF REST contract, which serves read-only HTTP GET endpoints for the instance,
 * the orgs, resources and personnel. Each operation's WebGet UriTemplate maps the URL's path
 * segments and query-string variables onto its parameters by name, and the result comes back as a
 * DTO from Iris.Core.Api.V2. Resources and personnel follow the same pattern: list, list by org,
 * free-text search, search by org and advanced field search, each offered as a header set and as a
 * full set, plus lookups for single items and definitions or positions. Every list and search
 * operation is paged through sort, asc, offset and page.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Iris.Core.Api.V2;

namespace Iris.Service.V2 {

  /// <summary>
  /// The Namespace and Name set here become part of the wire contract, so changing either one
  /// changes the contract that existing clients bind to, even when no operation changes.
  /// </summary>
  [ServiceContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2", Name = "WebService")]
  // no base interfaces: Mono's WCF recurses without end over a contract's non-contract bases (the class has them through Service.WebService)
  public interface IWebService {
    #region Org API

    /// <summary>
    /// Takes no parameters and answers the fixed path Instance, so exactly one template maps to it.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Instance")]
    InstanceDto GetInstance();

    /// <summary>
    /// Unlike the resource and person listings below, this returns a plain list with no sort or
    /// paging variables, so every org comes back in one response.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Org")]
    IList<OrgDto> GetOrgs();

    #endregion

    #region Resource API

    /// <summary>
    /// Paged header listing. WCF binds sort, asc, offset and page from the query string by name. An
    /// omitted variable gets its type's default (null, false or 0), and a value that can't be
    /// converted, such as offset=abc, fails before the implementation is called. For example,
    /// ?sort=name&amp;asc=true&amp;offset=0&amp;page=25 arrives as ("name", true, 0, 25).
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Resource/Header?sort={sort}&asc={asc}&offset={offset}&page={page}")]
    ResourceHeaderSetDto GetResourceHeaders(string sort, bool asc, int offset, int page);

    /// <summary>
    /// orgId is a string because WCF only binds path-segment variables to string parameters, so any
    /// parsing of the id happens in the implementation. A request to Org/7/Resource/Header comes
    /// here, and Resource/Header without the Org prefix goes to GetResourceHeaders.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Org/{orgId}/Resource/Header?sort={sort}&asc={asc}&offset={offset}&page={page}")]
    ResourceHeaderSetDto GetResourceHeadersByOrg(string orgId, string sort, bool asc, int offset, int page);

    /// <summary>
    /// The literal Search segment gives this template a different path from the plain header
    /// listing, so both can coexist. query is bound like the paging variables, so an omitted query
    /// arrives as null rather than as an empty string.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Resource/Header/Search?query={query}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
    ResourceHeaderSetDto SearchResourceHeaders(string query, string sort, bool asc, int offset, int page);

    /// <summary>
    /// Combines the org path segment with the free-text query. Its template differs from
    /// SearchResourceHeaders only by the Org/{orgId} prefix, so the two routes never compete for
    /// the same URL.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Org/{orgId}/Resource/Header/Search?query={query}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
    ResourceHeaderSetDto SearchResourceHeadersByOrg(string orgId, string query, string sort, bool asc, int offset, int page);

    /// <summary>
    /// Every filter is typed as string, including flags such as isMutualAidReady and hasDefinition
    /// and the ranges certificationExpiresFrom and certificationExpiresTo. An omitted filter
    /// therefore arrives as null instead of false or a default date, and the implementation has to
    /// parse and validate these values itself. The template variables and parameter names must
    /// agree, although WCF compares them case-insensitively. Adding a filter therefore means
    /// editing the template, the signature and the implementation together, and keeping the same
    /// list in step with SearchResourcesAdvanced.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Resource/Header/SearchAdvanced?orgIds={orgIds}&name={name}&statusNameExact={statusNameExact}&statusName={statusName}&isMutualAidReady={isMutualAidReady}&homeLocationName={homeLocationName}&homeLocationDescription={homeLocationDescription}&homeLocationAddress={homeLocationAddress}&homeLocationCity={homeLocationCity}&homeLocationCounty={homeLocationCounty}&homeLocationStateOrProvince={homeLocationStateOrProvince}&homeLocationPostalCode={homeLocationPostalCode}&homeLocationResponseRegion={homeLocationResponseRegion}&presentLocationName={presentLocationName}&presentLocationDescription={presentLocationDescription}&presentLocationAddress={presentLocationAddress}&presentLocationCity={presentLocationCity}&presentLocationCounty={presentLocationCounty}&presentLocationStateOrProvince={presentLocationStateOrProvince}&presentLocationPostalCode={presentLocationPostalCode}&presentLocationResponseRegion={presentLocationResponseRegion}&serialNumber={serialNumber}&ownerName={ownerName}&ownerDescription={ownerDescription}&manufacturerName={manufacturerName}&manufacturerDescription={manufacturerDescription}&modelName={modelName}&modelDescription={modelDescription}&hasDefinition={hasDefinition}&definitionName={definitionName}&definitionFemaId={definitionFemaId}&definitionTier={definitionTier}&definitionCategoryNameExact={definitionCategoryNameExact}&definitionCategoryName={definitionCategoryName}&definitionMissionAreaNameExact={definitionMissionAreaNameExact}&definitionMissionAreaName={definitionMissionAreaName}&definitionCoreCapabilityNameExact={definitionCoreCapabilityNameExact}&definitionCoreCapabilityName={definitionCoreCapabilityName}&definitionKindNameExact={definitionKindNameExact}&definitionKindName={definitionKindName}&definitionTypeNameExact={definitionTypeNameExact}&definitionTypeName={definitionTypeName}&certificationName={certificationName}&certificationDescription={certificationDescription}&certificationNumber={certificationNumber}&certificationExpiresFrom={certificationExpiresFrom}&certificationExpiresTo={certificationExpiresTo}&contactName={contactName}&contactTitle={contactTitle}&contactAffiliation={contactAffiliation}&contactEmail={contactEmail}&contactNotes={contactNotes}&contractName={contractName}&contractDescription={contractDescription}&text={text}&customAttributeValue={customAttributeValue}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
    ResourceHeaderSetDto SearchResourceHeadersAdvanced(string orgIds, 
      string name, string statusNameExact, string statusName, string isMutualAidReady, 
      string homeLocationName, string homeLocationDescription, string homeLocationAddress, 
      string homeLocationCity, string homeLocationCounty, 
      string homeLocationStateOrProvince, string homeLocationPostalCode, 
      string homeLocationResponseRegion,
      string presentLocationName, string presentLocationDescription, 
      string presentLocationAddress, string presentLocationCity, 
      string presentLocationCounty, string presentLocationStateOrProvince, 
      string presentLocationPostalCode, string presentLocationResponseRegion,
      string serialNumber, string ownerName, string ownerDescription,
      string manufacturerName, string manufacturerDescription,
      string modelName, string modelDescription,
      string hasDefinition, string definitionName, string definitionFemaId, 
      string definitionTier,
      string definitionCategoryNameExact, string definitionCategoryName,
      string definitionMissionAreaNameExact, string definitionMissionAreaName,
      string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, 
      string definitionKindNameExact, string definitionKindName, 
      string definitionTypeNameExact, string definitionTypeName,
      string certificationName, 
      string certificationDescription, string certificationNumber, 
      string certificationExpiresFrom, string certificationExpiresTo, 
      string contactName, string contactTitle,
      string contactAffiliation, string contactEmail, string contactNotes,
      string contractName, string contractDescription,
      string text, string customAttributeValue,
      string sort, bool asc, int offset, int page);

    /// <summary>
    /// The full-set counterpart of GetResourceHeaders. It uses the same query variables and paging
    /// defaults but returns a ResourceSetDto, and it answers at Resource instead of
    /// Resource/Header.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Resource?sort={sort}&asc={asc}&offset={offset}&page={page}")]
    ResourceSetDto GetResources(string sort, bool asc, int offset, int page);

    /// <summary>
    /// Routed like GetResourceHeadersByOrg but without the Header segment. orgId comes from the
    /// path, and the paging values come from the query string with the same default rules.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Org/{orgId}/Resource?sort={sort}&asc={asc}&offset={offset}&page={page}")]
    ResourceSetDto GetResourcesByOrg(string orgId, string sort, bool asc, int offset, int page);

    /// <summary>
    /// Free-text search returning full resource sets. The literal Search segment keeps
    /// Resource/Search apart from the paging query on Resource, and the query string is handed
    /// through as bound, null when omitted.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Resource/Search?query={query}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
    ResourceSetDto SearchResources(string query, string sort, bool asc, int offset, int page);

    /// <summary>
    /// Org-scoped free-text search over full resources. orgId is a string path variable, and query,
    /// sort, asc, offset and page are bound from the query string by name.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Org/{orgId}/Resource/Search?query={query}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
    ResourceSetDto SearchResourcesByOrg(string orgId, string query, string sort, bool asc, int offset, int page);

    /// <summary>
    /// Takes exactly the same filter list as SearchResourceHeadersAdvanced, in the same order and
    /// with the same types, and differs only in the Resource/SearchAdvanced path and the
    /// ResourceSetDto result. Any filter added to or removed from one template has to be matched in
    /// the other, or the header and full searches will accept different URLs.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Resource/SearchAdvanced?orgIds={orgIds}&name={name}&statusNameExact={statusNameExact}&statusName={statusName}&isMutualAidReady={isMutualAidReady}&homeLocationName={homeLocationName}&homeLocationDescription={homeLocationDescription}&homeLocationAddress={homeLocationAddress}&homeLocationCity={homeLocationCity}&homeLocationCounty={homeLocationCounty}&homeLocationStateOrProvince={homeLocationStateOrProvince}&homeLocationPostalCode={homeLocationPostalCode}&homeLocationResponseRegion={homeLocationResponseRegion}&presentLocationName={presentLocationName}&presentLocationDescription={presentLocationDescription}&presentLocationAddress={presentLocationAddress}&presentLocationCity={presentLocationCity}&presentLocationCounty={presentLocationCounty}&presentLocationStateOrProvince={presentLocationStateOrProvince}&presentLocationPostalCode={presentLocationPostalCode}&presentLocationResponseRegion={presentLocationResponseRegion}&serialNumber={serialNumber}&ownerName={ownerName}&ownerDescription={ownerDescription}&manufacturerName={manufacturerName}&manufacturerDescription={manufacturerDescription}&modelName={modelName}&modelDescription={modelDescription}&hasDefinition={hasDefinition}&definitionName={definitionName}&definitionFemaId={definitionFemaId}&definitionTier={definitionTier}&definitionCategoryNameExact={definitionCategoryNameExact}&definitionCategoryName={definitionCategoryName}&definitionMissionAreaNameExact={definitionMissionAreaNameExact}&definitionMissionAreaName={definitionMissionAreaName}&definitionCoreCapabilityNameExact={definitionCoreCapabilityNameExact}&definitionCoreCapabilityName={definitionCoreCapabilityName}&definitionKindNameExact={definitionKindNameExact}&definitionKindName={definitionKindName}&definitionTypeNameExact={definitionTypeNameExact}&definitionTypeName={definitionTypeName}&certificationName={certificationName}&certificationDescription={certificationDescription}&certificationNumber={certificationNumber}&certificationExpiresFrom={certificationExpiresFrom}&certificationExpiresTo={certificationExpiresTo}&contactName={contactName}&contactTitle={contactTitle}&contactAffiliation={contactAffiliation}&contactEmail={contactEmail}&contactNotes={contactNotes}&contractName={contractName}&contractDescription={contractDescription}&text={text}&customAttributeValue={customAttributeValue}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
    ResourceSetDto SearchResourcesAdvanced(string orgIds, 
      string name, string statusNameExact, string statusName, string isMutualAidReady, 
      string homeLocationName, string homeLocationDescription, string homeLocationAddress, 
      string homeLocationCity, string homeLocationCounty, 
      string homeLocationStateOrProvince, string homeLocationPostalCode, 
      string homeLocationResponseRegion,
      string presentLocationName, string presentLocationDescription, 
      string presentLocationAddress, string presentLocationCity, 
      string presentLocationCounty, string presentLocationStateOrProvince, 
      string presentLocationPostalCode, string presentLocationResponseRegion,
      string serialNumber, string ownerName, string ownerDescription,
      string manufacturerName, string manufacturerDescription,
      string modelName, string modelDescription,
      string hasDefinition, string definitionName, string definitionFemaId, 
      string definitionTier,
      string definitionCategoryNameExact, string definitionCategoryName,
      string definitionMissionAreaNameExact, string definitionMissionAreaName,
      string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, 
      string definitionKindNameExact, string definitionKindName, 
      string definitionTypeNameExact, string definitionTypeName,
      string certificationName, 
      string certificationDescription, string certificationNumber, 
      string certificationExpiresFrom, string certificationExpiresTo, 
      string contactName, string contactTitle,
      string contactAffiliation, string contactEmail, string contactNotes,
      string contractName, string contractDescription,
      string text, string customAttributeValue,
      string sort, bool asc, int offset, int page);

    /// <summary>
    /// id is a single path segment, so Resource/Header, Resource/Search and Resource/SearchAdvanced
    /// have the same shape as this template. WCF's template matching prefers a literal segment over
    /// a variable, so those paths reach the listing and search operations above and never this one.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Resource/{id}")]
    ResourceDto GetResource(string id);

    /// <summary>
    /// Takes two string path variables in a fixed order, resource first and definition second.
    /// Neither is parsed before the implementation runs, so a malformed id reaches the
    /// implementation as plain text.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Resource/{resourceId}/Definition/{definitionId}")]
    ResourceDefinitionDto GetResourceDefinition(string resourceId, string definitionId);

    #endregion

    #region Person API

    /// <summary>
    /// The person counterpart of GetResourceHeaders. The sort, asc, offset and page variables bind
    /// the same way, and an omitted one gets its type's default.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Person/Header?sort={sort}&asc={asc}&offset={offset}&page={page}")]
    PersonHeaderSetDto GetPersonHeaders(string sort, bool asc, int offset, int page);

    /// <summary>
    /// Scoped by the orgId path segment. It follows the same routing split as the resource
    /// operations, so Org/{orgId}/Person/Header and Person/Header are separate templates.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Org/{orgId}/Person/Header?sort={sort}&asc={asc}&offset={offset}&page={page}")]
    PersonHeaderSetDto GetPersonHeadersByOrg(string orgId, string sort, bool asc, int offset, int page);

    /// <summary>
    /// The literal Search segment separates this template from the plain person header listing.
    /// query arrives as null when omitted.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Person/Header/Search?query={query}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
    PersonHeaderSetDto SearchPersonHeaders(string query, string sort, bool asc, int offset, int page);

    /// <summary>
    /// Combines the org scope with free-text search over person headers, using the same binding
    /// rules as SearchResourceHeadersByOrg.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Org/{orgId}/Person/Header/Search?query={query}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
    PersonHeaderSetDto SearchPersonHeadersByOrg(string orgId, string query, string sort, bool asc, int offset, int page);
    
    /// <summary>
    /// Shares the name, status, mutual-aid, location, contract, text and custom-attribute filters
    /// with the resource searches. It has no serial, owner, manufacturer, model, certification,
    /// contactName or contactNotes filters, and instead adds supervisor, position and training
    /// filters; the position filters have no Kind pair. All filters are strings, so an omitted one
    /// arrives as null, and trainingExpiresFrom and trainingExpiresTo are parsed by the
    /// implementation, not by WCF.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Person/Header/SearchAdvanced?orgIds={orgIds}&name={name}&statusNameExact={statusNameExact}&statusName={statusName}&isMutualAidReady={isMutualAidReady}&homeLocationName={homeLocationName}&homeLocationDescription={homeLocationDescription}&homeLocationAddress={homeLocationAddress}&homeLocationCity={homeLocationCity}&homeLocationCounty={homeLocationCounty}&homeLocationStateOrProvince={homeLocationStateOrProvince}&homeLocationPostalCode={homeLocationPostalCode}&homeLocationResponseRegion={homeLocationResponseRegion}&presentLocationName={presentLocationName}&presentLocationDescription={presentLocationDescription}&presentLocationAddress={presentLocationAddress}&presentLocationCity={presentLocationCity}&presentLocationCounty={presentLocationCounty}&presentLocationStateOrProvince={presentLocationStateOrProvince}&presentLocationPostalCode={presentLocationPostalCode}&presentLocationResponseRegion={presentLocationResponseRegion}&contactTitle={contactTitle}&contactAffiliation={contactAffiliation}&contactEmail={contactEmail}&supervisorName={supervisorName}&supervisorTitle={supervisorTitle}&supervisorAffiliation={supervisorAffiliation}&supervisorEmail={supervisorEmail}&supervisorNotes={supervisorNotes}&hasPosition={hasPosition}&positionName={positionName}&positionFemaId={positionFemaId}&positionTier={positionTier}&positionCategoryNameExact={positionCategoryNameExact}&positionCategoryName={positionCategoryName}&positionMissionAreaNameExact={positionMissionAreaNameExact}&positionMissionAreaName={positionMissionAreaName}&positionCoreCapabilityNameExact={positionCoreCapabilityNameExact}&positionCoreCapabilityName={positionCoreCapabilityName}&positionTypeNameExact={positionTypeNameExact}&positionTypeName={positionTypeName}&contractName={contractName}&contractDescription={contractDescription}&trainingTypeExact={trainingTypeExact}&trainingType={trainingType}&trainingName={trainingName}&trainingDescription={trainingDescription}&trainingNumber={trainingNumber}&trainingExpiresFrom={trainingExpiresFrom}&trainingExpiresTo={trainingExpiresTo}&text={text}&customAttributeValue={customAttributeValue}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
    PersonHeaderSetDto SearchPersonHeadersAdvanced(string orgIds, 
      string name, string statusNameExact, string statusName, string isMutualAidReady, 
      string homeLocationName, string homeLocationDescription, string homeLocationAddress, 
      string homeLocationCity, string homeLocationCounty, 
      string homeLocationStateOrProvince, string homeLocationPostalCode, 
      string homeLocationResponseRegion,
      string presentLocationName, string presentLocationDescription, 
      string presentLocationAddress, string presentLocationCity, 
      string presentLocationCounty, string presentLocationStateOrProvince, 
      string presentLocationPostalCode, string presentLocationResponseRegion,
      string contactTitle, string contactAffiliation, string contactEmail,
      string supervisorName, string supervisorTitle, 
      string supervisorAffiliation, string supervisorEmail,  string supervisorNotes,
      string hasPosition, string positionName, string positionFemaId, 
      string positionTier,
      string positionCategoryNameExact, string positionCategoryName,
      string positionMissionAreaNameExact, string positionMissionAreaName,
      string positionCoreCapabilityNameExact, string positionCoreCapabilityName, 
      string positionTypeNameExact, string positionTypeName,
      string contractName, string contractDescription, 
      string trainingTypeExact, string trainingType,
      string trainingName, string trainingDescription, 
      string trainingNumber, string trainingExpiresFrom, string trainingExpiresTo,
      string text, string customAttributeValue,
      string sort, bool asc, int offset, int page);

    /// <summary>
    /// The full-set person listing at Person, paged by the same four query variables as
    /// GetPersonHeaders.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Person?sort={sort}&asc={asc}&offset={offset}&page={page}")]
    PersonSetDto GetPersonnel(string sort, bool asc, int offset, int page);

    /// <summary>
    /// Org-scoped full person listing. orgId comes from the path as a string, and the paging comes
    /// from the query string.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Org/{orgId}/Person?sort={sort}&asc={asc}&offset={offset}&page={page}")]
    PersonSetDto GetPersonnelByOrg(string orgId, string sort, bool asc, int offset, int page);

    /// <summary>
    /// Free-text search returning full person sets. The literal Search segment keeps it apart from
    /// the paged listing at Person.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Person/Search?query={query}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
    PersonSetDto SearchPersonnel(string query, string sort, bool asc, int offset, int page);

    /// <summary>
    /// Org-scoped free-text search over full person records, using the same path shape as
    /// SearchPersonHeadersByOrg without the Header segment.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Org/{orgId}/Person/Search?query={query}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
    PersonSetDto SearchPersonnelByOrg(string orgId, string query, string sort, bool asc, int offset, int page);
    
    /// <summary>
    /// Takes the same filter list as SearchPersonHeadersAdvanced, in the same order, and differs
    /// only in the Person/SearchAdvanced path and the PersonSetDto result. The two templates and
    /// signatures have to be kept identical so that header and full searches accept the same
    /// filters.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Person/SearchAdvanced?orgIds={orgIds}&name={name}&statusNameExact={statusNameExact}&statusName={statusName}&isMutualAidReady={isMutualAidReady}&homeLocationName={homeLocationName}&homeLocationDescription={homeLocationDescription}&homeLocationAddress={homeLocationAddress}&homeLocationCity={homeLocationCity}&homeLocationCounty={homeLocationCounty}&homeLocationStateOrProvince={homeLocationStateOrProvince}&homeLocationPostalCode={homeLocationPostalCode}&homeLocationResponseRegion={homeLocationResponseRegion}&presentLocationName={presentLocationName}&presentLocationDescription={presentLocationDescription}&presentLocationAddress={presentLocationAddress}&presentLocationCity={presentLocationCity}&presentLocationCounty={presentLocationCounty}&presentLocationStateOrProvince={presentLocationStateOrProvince}&presentLocationPostalCode={presentLocationPostalCode}&presentLocationResponseRegion={presentLocationResponseRegion}&contactTitle={contactTitle}&contactAffiliation={contactAffiliation}&contactEmail={contactEmail}&supervisorName={supervisorName}&supervisorTitle={supervisorTitle}&supervisorAffiliation={supervisorAffiliation}&supervisorEmail={supervisorEmail}&supervisorNotes={supervisorNotes}&hasPosition={hasPosition}&positionName={positionName}&positionFemaId={positionFemaId}&positionTier={positionTier}&positionCategoryNameExact={positionCategoryNameExact}&positionCategoryName={positionCategoryName}&positionMissionAreaNameExact={positionMissionAreaNameExact}&positionMissionAreaName={positionMissionAreaName}&positionCoreCapabilityNameExact={positionCoreCapabilityNameExact}&positionCoreCapabilityName={positionCoreCapabilityName}&positionTypeNameExact={positionTypeNameExact}&positionTypeName={positionTypeName}&contractName={contractName}&contractDescription={contractDescription}&trainingTypeExact={trainingTypeExact}&trainingType={trainingType}&trainingName={trainingName}&trainingDescription={trainingDescription}&trainingNumber={trainingNumber}&trainingExpiresFrom={trainingExpiresFrom}&trainingExpiresTo={trainingExpiresTo}&text={text}&customAttributeValue={customAttributeValue}&sort={sort}&asc={asc}&offset={offset}&page={page}")]
    PersonSetDto SearchPersonnelAdvanced(string orgIds, 
      string name, string statusNameExact, string statusName, string isMutualAidReady, 
      string homeLocationName, string homeLocationDescription, string homeLocationAddress, 
      string homeLocationCity, string homeLocationCounty, 
      string homeLocationStateOrProvince, string homeLocationPostalCode, 
      string homeLocationResponseRegion,
      string presentLocationName, string presentLocationDescription, 
      string presentLocationAddress, string presentLocationCity, 
      string presentLocationCounty, string presentLocationStateOrProvince, 
      string presentLocationPostalCode, string presentLocationResponseRegion,
      string contactTitle, string contactAffiliation, string contactEmail,
      string supervisorName, string supervisorTitle, 
      string supervisorAffiliation, string supervisorEmail,  string supervisorNotes,
      string hasPosition, string positionName, string positionFemaId, 
      string positionTier,
      string positionCategoryNameExact, string positionCategoryName,
      string positionMissionAreaNameExact, string positionMissionAreaName,
      string positionCoreCapabilityNameExact, string positionCoreCapabilityName, 
      string positionTypeNameExact, string positionTypeName,
      string contractName, string contractDescription,
      string trainingTypeExact, string trainingType,
      string trainingName, string trainingDescription, 
      string trainingNumber, string trainingExpiresFrom, string trainingExpiresTo,
      string text, string customAttributeValue,
      string sort, bool asc, int offset, int page);

    /// <summary>
    /// Like GetResource, this single-segment id template shares its shape with Person/Header,
    /// Person/Search and Person/SearchAdvanced. Those literal paths win the match, so those three
    /// words never reach this operation as ids.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Person/{id}")]
    PersonDto GetPerson(string id);

    /// <summary>
    /// Both ids are string path variables, person first and position second, and both are passed
    /// through unparsed to the implementation.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "Person/{personId}/Position/{positionId}")]
    PersonDefinitionDto GetPersonPosition(string personId, string positionId);

    #endregion
  }
}
