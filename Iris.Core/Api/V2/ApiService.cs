/*
 * Serves the V2 read API: each public method writes a log entry carrying its own numeric code and
 * the caller's ip, loads entities through base-class helpers, and maps them to DTOs. List methods
 * share one pipeline: take the context entities or a search result, optionally narrow them to an
 * org, cut one page with the OrderedOffset, then hand that page to GetHeaderSet or GetAssetSet.
 * Those two helpers pick the concrete set DTO from the runtime TAsset. Single-item methods look up
 * by id and dispatch on the type arguments the same way. Only Resource and Person assets and their
 * two definition types are mapped, and any other type argument makes these methods return null.
 */
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Api;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using Belrelin.Core.Api.V2;
using Belrelin.Core.Model;
using System.Collections.Generic;
using System.Linq;

namespace Iris.Core.Api.V2
{
    /// <summary>
    /// Extends Api.ApiService, whose _repository, _apiAuthorizer, Log overloads and query helpers
    /// every method here relies on.
    /// </summary>
    public class ApiService : Api.ApiService, IApiService
    {
        /// <summary>
        /// Adds no state of its own; every dependency goes straight to the base class.
        /// </summary>
        public ApiService(IRepository repository, IApiCurrentUser currentUser, IApiAuthorizer authorizer, ILogger<Api.IApiService> logger, ApplicationSettings settings) : base(repository, currentUser, authorizer, logger, settings) { }

        // GetInstance
        // Get the instance information
        public InstanceDto GetInstance(string ip)
        {
            // Always reads the Instance with key 1, so the caller supplies no id.
            var record = _repository.Get<Instance>(new object[] { 1 });

            // Logging happens before the null check, so a missing instance is still logged, with a
            // null record.
            Log(120, record, ip);

            if (record == null) return null;

            return new InstanceDto(record);
        }



        // GetOrgs
        // Get the orgs the current user belongs to
        public IEnumerable<OrgDto> GetOrgs(string ip)
        {
            // Because the method is an iterator, this log call, the cast and the lookup below run
            // only when the caller starts enumerating, not when GetOrgs is called.
            Log<Org>(121, ip);

            // The authorizer must also implement IOrgAuthorizer, or this cast throws
            // InvalidCastException during enumeration.
            var records = ((IOrgAuthorizer)_apiAuthorizer).GetOrgs();

            foreach (var record in records)
            {
                yield return new OrgDto(record);
            }
        }


        // GetAssetHeaders
        // Get an IEnumerable list of asset descriptors with support for paging and sorting
        public TSet GetAssetHeaders<TAsset, THeader, TSet>(string ip, OrderedOffset orderedOffset) where TAsset : Asset where THeader : AssetHeaderDto where TSet : AssetHeaderSetDto<THeader>
        {
            // The page is cut from all context entities of TAsset using orderedOffset, then
            // wrapped as a header set.
            Log<TAsset>(122, ip, typeof(TAsset).Name, orderedOffset.ToString());

            var records = GetContextEntities<TAsset>();
            var pagedRecords = GetPage(records, orderedOffset);

            return GetHeaderSet<TAsset, THeader, TSet>(pagedRecords, orderedOffset);
        }


        // GetOrgAssetHeaders
        // Get an IEnumerable list of asset descriptors with support for paging and sorting
        public TSet GetAssetHeaders<TAsset, THeader, TSet>(string ip, int orgId, OrderedOffset orderedOffset) where TAsset : Asset where THeader : AssetHeaderDto where TSet : AssetHeaderSetDto<THeader>
        {
            Log<TAsset>(123, ip, typeof(TAsset).Name, orgId.ToString(), orderedOffset.ToString());

            var records = GetContextEntities<TAsset>();
            // The org filter runs before paging, so each page is cut from the org's records only.
            // Any orgId other than 1 filters: orgId 5 keeps only rows whose OrgId is 5, while
            // orgId 1 keeps every row.
            var orgRecords = records.Where(r => orgId == 1 || r.OrgId == orgId);
            var pagedRecords = GetPage(orgRecords, orderedOffset);

            return GetHeaderSet<TAsset, THeader, TSet>(pagedRecords, orderedOffset);
        }



        // SearchAssetHeaders
        // Get an IEnumerable list of asset descriptors with support for paging and sorting
        public TSet SearchAssetHeaders<TAsset, THeader, TSet>(string ip, string query, OrderedOffset orderedOffset) where TAsset : Asset where THeader : AssetHeaderDto where TSet : AssetHeaderSetDto<THeader>
        {
            Log<TAsset>(124, ip, typeof(TAsset).Name, query.ToString(), orderedOffset.ToString());

            // Same as the unfiltered header listing, but the source is the free-text search result
            // instead of every context entity.
            var records = SearchContextAssets<TAsset>(query);
            var pagedRecords = GetPage(records, orderedOffset);

            return GetHeaderSet<TAsset, THeader, TSet>(pagedRecords, orderedOffset);
        }


        // SearchOrgAssetHeaders
        // Get an IEnumerable list of asset descriptors with support for paging and sorting
        public TSet SearchAssetHeaders<TAsset, THeader, TSet>(string ip, int orgId, string query, OrderedOffset orderedOffset) where TAsset : Asset where THeader : AssetHeaderDto where TSet : AssetHeaderSetDto<THeader>
        {
            Log<TAsset>(125, ip, typeof(TAsset).Name, orgId.ToString(), query.ToString(), orderedOffset.ToString());

            var records = SearchContextAssets<TAsset>(query);
            // Same org rule as the non-search overload: with orgId 1 every match is kept.
            var orgRecords = records.Where(r => orgId == 1 || r.OrgId == orgId);
            var pagedRecords = GetPage(orgRecords, orderedOffset);

            return GetHeaderSet<TAsset, THeader, TSet>(pagedRecords, orderedOffset);
        }


        // SearchAssetHeaders
        // Get an IEnumerable list of asset descriptors with support for paging and sorting
        public TSet SearchAssetHeaders<TAsset, THeader, TSet>(string ip, AssetQuery query, OrderedOffset orderedOffset) where TAsset : Asset where THeader : AssetHeaderDto where TSet : AssetHeaderSetDto<THeader>
        {
            Log<TAsset>(126, ip, typeof(TAsset).Name, query.ToString(), orderedOffset.ToString());

            // This overload takes a structured AssetQuery instead of free text.
            var records = SearchContextAssets<TAsset>(query);
            var pagedRecords = GetPage(records, orderedOffset);

            return GetHeaderSet<TAsset, THeader, TSet>(pagedRecords, orderedOffset);
        }


        // GetAssets
        // Get an IEnumerable list of assets with support for paging and sorting
        public TSet GetAssets<TAsset, TAssetDto, TSet>(string ip, OrderedOffset orderedOffset) where TAsset : Asset where TAssetDto : AssetDto where TSet : AssetSetDto<TAssetDto>
        {
            // Mirrors GetAssetHeaders but ends in GetAssetSet, so it returns full asset DTOs
            // instead of headers.
            Log<TAsset>(127, ip, typeof(TAsset).Name, orderedOffset.ToString());

            var records = GetContextEntities<TAsset>();
            var pagedRecords = GetPage(records, orderedOffset);

            return GetAssetSet<TAsset, TAssetDto, TSet>(pagedRecords, orderedOffset);
        }


        // GetOrgAssets
        // Get an IEnumerable list of assets with support for paging and sorting
        public TSet GetAssets<TAsset, TAssetDto, TSet>(string ip, int orgId, OrderedOffset orderedOffset) where TAsset : Asset where TAssetDto : AssetDto where TSet : AssetSetDto<TAssetDto>
        {
            Log<TAsset>(128, ip, typeof(TAsset).Name, orgId.ToString(), orderedOffset.ToString());

            var records = GetContextEntities<TAsset>();
            var orgRecords = records.Where(r => orgId == 1 || r.OrgId == orgId);
            var pagedRecords = GetPage(orgRecords, orderedOffset);

            return GetAssetSet<TAsset, TAssetDto, TSet>(pagedRecords, orderedOffset);
        }



        // SearchAssets
        // Get an IEnumerable list of assets with support for paging and sorting
        public TSet SearchAssets<TAsset, TAssetDto, TSet>(string ip, string query, OrderedOffset orderedOffset) where TAsset : Asset where TAssetDto : AssetDto where TSet : AssetSetDto<TAssetDto>
        {
            Log<TAsset>(129, ip, typeof(TAsset).Name, query, orderedOffset.ToString());

            var records = SearchContextAssets<TAsset>(query);
            var pagedRecords = GetPage(records, orderedOffset);

            return GetAssetSet<TAsset, TAssetDto, TSet>(pagedRecords, orderedOffset);
        }


        // SearchOrgAssets
        // Get an IEnumerable list of assets with support for paging and sorting
        public TSet SearchAssets<TAsset, TAssetDto, TSet>(string ip, int orgId, string query, OrderedOffset orderedOffset) where TAsset : Asset where TAssetDto : AssetDto where TSet : AssetSetDto<TAssetDto>
        {
            Log<TAsset>(130, ip, typeof(TAsset).Name, orgId.ToString(), query, orderedOffset.ToString());

            var records = SearchContextAssets<TAsset>(query);
            var orgRecords = records.Where(r => orgId == 1 || r.OrgId == orgId);
            var pagedRecords = GetPage(orgRecords, orderedOffset);

            return GetAssetSet<TAsset, TAssetDto, TSet>(pagedRecords, orderedOffset);
        }


        // SearchAssets
        // Get an IEnumerable list of assets with support for paging and sorting
        public TSet SearchAssets<TAsset, TAssetDto, TSet>(string ip, AssetQuery query, OrderedOffset orderedOffset) where TAsset : Asset where TAssetDto : AssetDto where TSet : AssetSetDto<TAssetDto>
        {
            Log<TAsset>(131, ip, typeof(TAsset).Name, query.ToString(), orderedOffset.ToString());

            var records = SearchContextAssets<TAsset>(query);
            var pagedRecords = GetPage(records, orderedOffset);

            return GetAssetSet<TAsset, TAssetDto, TSet>(pagedRecords, orderedOffset);
        }


        // GetAsset
        // Get an asset's detail
        public TAssetDto GetAsset<TAsset, TAssetDto>(string ip, int id) where TAsset : Asset where TAssetDto : AssetDto
        {
            // SingleOrDefault returns null when no visible entity has the id and throws if more
            // than one does.
            var record = GetContextEntities<TAsset>().SingleOrDefault(r => r.Id == id);
            
            // Logged before the null check, so lookups of missing ids are recorded too.
            Log<TAsset>(132, record, ip, typeof(TAsset).Name);

            if (record != null)
            {
                // Dispatch on TAsset: Resource and Person get their DTOs, and any other type
                // returns null. The as-cast also gives null if the built DTO cannot be cast to
                // TAssetDto.
                if (typeof(TAsset) == typeof(Iris.Core.Model.Resource))
                    return new ResourceDto(record as Iris.Core.Model.Resource) as TAssetDto;
                else if (typeof(TAsset) == typeof(Iris.Core.Model.Person))
                    return new PersonDto(record as Iris.Core.Model.Person) as TAssetDto;
                else
                    return null;
            }

            return null;
        }



        // GetAssetDefinition
        // Get the detail of an asset's definition
        public TDefDto GetAssetDefinition<TAsset, TDef, TDefDto>(string ip, int assetId, int definitionId) where TAsset : Asset where TDef : Definition where TDefDto : DefinitionDto
        {
            // The asset must be found among the context entities first; an unknown assetId leaves
            // record null.
            var asset = GetContextEntities<TAsset>().SingleOrDefault(r => r.Id == assetId);
            TDef record = null;

            // A resource has one definition, which is accepted only if its DefinitionId matches. A
            // person has many positions, and the first position with a matching DefinitionId
            // supplies it. The as TDef cast yields null when TDef does not match the found
            // definition's type.
            if (asset is Iris.Core.Model.Resource resource && resource.DefinitionId == definitionId)
                record = resource.Definition as TDef;
            else if (asset is Iris.Core.Model.Person person)
                record = person.Positions.Where(p => p.DefinitionId == definitionId).Select(p => p.Definition).FirstOrDefault() as TDef;

            // Logged with the possibly null definition before the result is known.
            Log<TDef>(133, record, ip, typeof(TAsset).Name);

            if (record != null)
            {
                // Dispatch here is on TDef, not TAsset. assetId is passed along so the DTO is tied
                // to the asset it was reached through.
                if (typeof(TDef) == typeof(Belrelin.Core.Model.Resource.DefinitionResource))
                    return new ResourceDefinitionDto(assetId, record as Belrelin.Core.Model.Resource.DefinitionResource) as TDefDto;
                else if (typeof(TDef) == typeof(Belrelin.Core.Model.Position.DefinitionPosition))
                    return new PersonDefinitionDto(assetId, record as Belrelin.Core.Model.Position.DefinitionPosition) as TDefDto;
                else
                    return null;
            }

            return null;
        }



        // GetHeaderSet
        private TSet GetHeaderSet<TAsset, THeader, TSet>(IEnumerable<TAsset> pagedModels, OrderedOffset orderedOffset) where TAsset : Asset where THeader : AssetHeaderDto where TSet : AssetHeaderSetDto<THeader>
        {

            // Chooses the concrete header set from the runtime TAsset; the as-casts succeed
            // because pagedModels really holds that type. Any other TAsset, or a TSet the built
            // set cannot be cast to, gives null.
            if (typeof(TAsset) == typeof(Iris.Core.Model.Resource))
                return new ResourceHeaderSetDto(pagedModels as IEnumerable<Iris.Core.Model.Resource>, orderedOffset) as TSet;
            else if (typeof(TAsset) == typeof(Iris.Core.Model.Person))
                return new PersonHeaderSetDto(pagedModels as IEnumerable<Iris.Core.Model.Person>, orderedOffset) as TSet;
            else
                return null;
        }

        // GetAssetSet
        private TSet GetAssetSet<TAsset, TAssetDto, TSet>(IEnumerable<TAsset> pagedModels, OrderedOffset orderedOffset) where TAsset : Asset where TAssetDto : AssetDto where TSet : AssetSetDto<TAssetDto>
        {
            // Same dispatch as GetHeaderSet, but it builds full asset sets.
            if (typeof(TAsset) == typeof(Iris.Core.Model.Resource))
                return new ResourceSetDto(pagedModels as IEnumerable<Iris.Core.Model.Resource>, orderedOffset) as TSet;
            else if (typeof(TAsset) == typeof(Iris.Core.Model.Person))
                return new PersonSetDto(pagedModels as IEnumerable<Iris.Core.Model.Person>, orderedOffset) as TSet;
            else
                return null;
        }
    }
}
