/*
 * Keeps local definition records in step with a remote definition web service, for two kinds of
 * definition: resources and positions. As a scheduled task it downloads header pages for each kind
 * over a window from the config row's LastUpdate to its LastHeadersUpdate. It sorts those headers
 * into pending adds, updates and obsoletes by comparing them with the stored national-tier rows,
 * then saves the tallies on a per-type config row. Full definitions are fetched page by page in
 * parallel over the same window and converted from service proxies into DTOs.
 * UpdateLastUpdatedTime moves the window's lower bound forward. A service-availability flag is
 * held both in memory and in settings; it is cleared before each header download and then set from
 * whether that download recorded errors.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using Belrelin.Core.Api.V2;

using ServiceDefinitionHeaderSet = Iris.Core.BelrelinWebService.DefinitionHeaderSet;
using ServiceDefinitionHeader = Iris.Core.BelrelinWebService.DefinitionHeader;
using ServiceResourceCapability = Iris.Core.BelrelinWebService.ResourceCapability;
using ServiceResourceCapabilityType = Iris.Core.BelrelinWebService.ResourceCapabilityType;
using ServiceResourceComment = Iris.Core.BelrelinWebService.ResourceComment;
using ServiceResourceDefinition = Iris.Core.BelrelinWebService.ResourceDefinition;
using ServiceResourceNote = Iris.Core.BelrelinWebService.ResourceNote;
using ServiceResourceReference = Iris.Core.BelrelinWebService.ResourceReference;
using ServiceResourceSupportingCoreCapability = Iris.Core.BelrelinWebService.ResourceSupportingCoreCapability;
using ServiceResourceDefinitionSet = Iris.Core.BelrelinWebService.ResourceDefinitionSet;
using ServicePositionCategory = Iris.Core.BelrelinWebService.PositionCategory;
using ServicePositionCategoryType = Iris.Core.BelrelinWebService.PositionCategoryType;
using ServicePositionDefinition = Iris.Core.BelrelinWebService.PositionDefinition;
using ServicePositionDefinitionSet = Iris.Core.BelrelinWebService.PositionDefinitionSet;
using ServicePositionNote = Iris.Core.BelrelinWebService.PositionNote;
using ServicePositionOrdering = Iris.Core.BelrelinWebService.PositionOrdering;
using ServicePositionReference = Iris.Core.BelrelinWebService.PositionReference;
using ServicePositionSupportingCoreCapability = Iris.Core.BelrelinWebService.PositionSupportingCoreCapability;
using ServicePositionType = Iris.Core.BelrelinWebService.PositionType;
using ServiceWebServiceClient = Iris.Core.BelrelinWebService.WebServiceClient;
using Iris.Core.Model;
using Belrelin.Core.Model.Position;
using Belrelin.Core.Model.Resource;
using Belrelin.Core.Model;

namespace Iris.Core.Infrastructure
{
    /// <summary>
    /// One instance holds the repository, the settings provider and the obsolete status resolved at
    /// construction; the in-memory availability flag is per instance, while its persisted copy in
    /// settings is shared.
    /// </summary>
    public class DefinitionBelrelinClient : InfrastructureService, IDefinitionBelrelinClient, IScheduledTask
    {
        private readonly IRepository _repository;
        private readonly ISystemSettingsProvider _settings;
        /// <summary>
        /// Its Id excludes obsolete rows when counting national definitions, and its Name is
        /// compared case-insensitively with the status text of downloaded headers to spot
        /// obsoletes.
        /// </summary>
        private readonly DefinitionStatus _obsoleteStatus;

        /// <summary>
        /// False while a header download is running, and after any header download that collected
        /// at least one error.
        /// </summary>
        public bool IsServiceAvailable { get; private set; }

        public DefinitionBelrelinClient(IRepository repository, ISystemSettingsProvider settings)
        {
            _repository = repository;
            _settings = settings;

            // The obsolete status is resolved only here, so a later change to this setting affects
            // only instances built after the change.
            int obsoleteStatusId = _settings.GetValue<int>(CustomSettings.ObsoleteStatusId);
            _obsoleteStatus = _repository.Get<DefinitionStatus>(obsoleteStatusId);

            // Starts from the last persisted availability, with false as the fallback when the
            // setting has no value.
            IsServiceAvailable = _settings.GetValue<bool>(CustomSettings.IsDefinitionServiceAvailable, false);
        }

        /// <summary>
        /// Scheduler entry point; the recurrence interval is re-read on every run (2 when unset),
        /// so a changed setting applies from the next scheduling onward.
        /// </summary>
        public void Execute(ScheduledTask task)
        {
            task.RecurInterval = _settings.GetValue<double>(CustomSettings.DefinitionServiceRefreshInterval, 2d);
            RefreshCounts();
        }

        /// <summary>
        /// Resources are downloaded first, then positions, one after the other; each download sets
        /// the availability flag on its own, so the final flag reflects only the position download.
        /// </summary>
        public DefinitionFullDownloadResults RefreshCounts()
        {
            return new DefinitionFullDownloadResults
            {
                ResourceResults = DownloadHeaders<DefinitionResource>(),
                PositionResults = DownloadHeaders<DefinitionPosition>()
            };
        }

        /// <summary>
        /// Returns the same result shape as RefreshCounts but built only from stored tallies and
        /// repository rows, without calling the web service.
        /// </summary>
        public DefinitionFullDownloadResults GetCounts()
        {
            return new DefinitionFullDownloadResults
            {
                ResourceResults = new DefinitionDownloadResults
                {
                    Counts = GetCounts<DefinitionResource>()
                },

                PositionResults = new DefinitionDownloadResults
                {
                    Counts = GetCounts<DefinitionPosition>()
                }
            };
        }

        /// <summary>
        /// Pending counts are whatever the last header download saved on the config row. Existing
        /// counts are distinct FemaId values per tier: national rows exclude the obsolete status,
        /// local rows do not. Example: national rows with ids A, A and B, where B is obsolete, give
        /// ExistingNationalTierCount = 1.
        /// </summary>
        public DefinitionCounts GetCounts<TDef>() where TDef : Definition
        {
            var defConfig = GetDefinitionConfig<TDef>();

            var counts = new DefinitionCounts
            {
                AddCount = defConfig.PendingAdds,
                UpdateCount = defConfig.PendingUpdates,
                ObsoleteCount = defConfig.PendingObsoletes
            };

            var nationalDefinitions = _repository.GetAll<TDef>()
                .Where(d => d.Tier == Tier.National && d.StatusId != _obsoleteStatus.Id);

            counts.ExistingNationalTierCount = nationalDefinitions
                .Select(d => d.FemaId)
                .Distinct()
                .Count();

            // Local-tier rows are counted whatever their status.
            var localDefinitions = _repository.GetAll<TDef>()
                .Where(d => d.Tier == Tier.Local);

            counts.ExistingLocalTierCount = localDefinitions
                .Select(d => d.FemaId)
                .Distinct()
                .Count();

            return counts;
        }

        /// <summary>
        /// Runs one header refresh for a definition type: mark the service unavailable, fetch every
        /// header page, classify the headers against national rows, save the tallies, then set
        /// availability from whether any error was collected.
        /// </summary>
        public DefinitionHeaderDownloadResults DownloadHeaders<TDef>() where TDef : Definition
        {
            var defConfig = GetDefinitionConfig<TDef>();
            var headerPageDelegate = GetHeaderDelegate<TDef>();

            var definitionHeaderResults = new DefinitionHeaderDownloadResults();
            // The cleared flag is saved before any network call, so readers of the settings see
            // false for the whole download; if this method throws before the end, the saved value
            // stays false.
            IsServiceAvailable = false;
            _settings.SetValue(CustomSettings.IsDefinitionServiceAvailable, false);
            _settings.Save();

            // Must be set before fetching, because GetHeaderPages reads it as the window's upper
            // bound; it is saved to the database only later, together with the tallies.
            defConfig.LastHeadersUpdate = DateTime.Now;
            try
            {
                // GetHeaderPages already records service failures in this same Errors list; this
                // outer catch only covers failures outside its inner handler.
                definitionHeaderResults.Headers = GetHeaderPages(defConfig, headerPageDelegate, definitionHeaderResults.Errors);
            }
            catch (Exception exception)
            {
                definitionHeaderResults.Errors.Add(exception);
            }

            // Ids of national-tier rows of any status, obsolete ones included; it stays a deferred
            // query and is evaluated inside the classification predicates below.
            var localFemaIds = _repository.GetAll<TDef>()
                                          .Where(d => d.Tier == Tier.National)
                                          .Select(d => d.FemaId);

            // Example: national ids {A, B}, and headers A and C with a non-obsolete status plus B
            // and D with the obsolete name in any letter case, give adds = 1 (C), updates = 1 (A)
            // and obsoletes = 2 (B, D). Obsolete headers are counted whether or not they exist
            // locally.
            defConfig.PendingAdds = definitionHeaderResults.Headers
                .Where(sh => !localFemaIds.Contains(sh.Id) && !sh.Status.Equals(_obsoleteStatus.Name, StringComparison.OrdinalIgnoreCase))
                .Select(sh => 1)
                .Count();

            defConfig.PendingUpdates = definitionHeaderResults.Headers
                .Where(sh => localFemaIds.Contains(sh.Id) && !sh.Status.Equals(_obsoleteStatus.Name, StringComparison.OrdinalIgnoreCase))
                .Select(sh => 1)
                .Count();

            defConfig.PendingObsoletes = definitionHeaderResults.Headers
                .Where(sh => sh.Status.Equals(_obsoleteStatus.Name, StringComparison.OrdinalIgnoreCase))
                .Select(sh => 1)
                .Count();

            // Only the header timestamp and the three tallies are written, so other columns of the
            // config row are left as they were; Save commits the change.
            _repository.UpdatePartial(defConfig)
                .Set(m => m.LastHeadersUpdate)
                .Set(m => m.PendingAdds)
                .Set(m => m.PendingUpdates)
                .Set(m => m.PendingObsoletes)
                .Update();
            _repository.Save();

            // Any collected error, whether from a page fetch or from the outer catch, leaves the
            // service marked unavailable until the next successful header download.
            IsServiceAvailable = !definitionHeaderResults.ErrorExists;
            _settings.SetValue(CustomSettings.IsDefinitionServiceAvailable, IsServiceAvailable);
            _settings.Save();

            // Counts are read after the save, so they include the tallies just written.
            definitionHeaderResults.Counts = GetCounts<TDef>();
            return definitionHeaderResults;
        }

        /// <summary>
        /// Fetches full definitions over the window recorded by the last header download. Counts
        /// are taken from the stored tallies before fetching. Unlike DownloadHeaders, it neither
        /// changes the availability flag nor saves anything; page failures go into Errors, and any
        /// pages already fetched are still returned.
        /// </summary>
        public DefinitionDtoDownloadResults<TDefDto> DownloadDefinitions<TDef, TDefDto>()
            where TDef : Definition
            where TDefDto : DefinitionDto
        {
            var defConfig = GetDefinitionConfig<TDef>();
            var definitionPage = GetDefinitionDelegate<TDef, TDefDto>();

            var defDtoResults = new DefinitionDtoDownloadResults<TDefDto>
            {
                Counts = GetCounts<TDef>()
            };

            defDtoResults.Definitions = GetDefinitionPages(defConfig, definitionPage, defDtoResults.Errors);
            return defDtoResults;
        }

        /// <summary>
        /// Sets LastUpdate, the window's lower bound for later downloads, to the newest Updated
        /// value among national-tier rows. When there are no such rows, DefaultIfEmpty supplies
        /// DateTime.MinValue.
        /// </summary>
        public void UpdateLastUpdatedTime<TDef>() where TDef : Definition
        {
            var defConfig = GetDefinitionConfig<TDef>();
            var mostRecentUpdate = _repository.GetAll<TDef>()
                .Where(d => d.Tier == Tier.National)
                .Select(d => d.Updated)
                .DefaultIfEmpty(new DateTime())
                .Max();

            // It isn't valid for the last update time to include milliseconds since the 
            // date time in the DB doesn't maintain milliseconds. Remove them comparison in 
            // later methods will be valid.
            mostRecentUpdate = mostRecentUpdate.AddMilliseconds(1000 - mostRecentUpdate.Millisecond);

            // Example: 10:15:30.250 becomes 10:15:31.000. A value with zero milliseconds still
            // moves forward a whole second, so 10:15:30.000 also becomes 10:15:31.000, and the
            // empty case gives MinValue plus one second.
            defConfig.LastUpdate = mostRecentUpdate;
            _repository.UpdatePartial(defConfig)
                .Set(m => m.LastUpdate)
                .Update();
            _repository.Save();
        }

        /// <summary>
        /// The config row is found by the type's short CLR name, so one row per definition class
        /// name has to exist, e.g. one named DefinitionResource.
        /// </summary>
        private DefinitionConfig GetDefinitionConfig<TDef>() where TDef : Definition
        {
            var defType = typeof(TDef);
            return _repository.GetByName<DefinitionConfig>(defType.Name);
        }

        /// <summary>
        /// The caller opens the client and passes it in, so the caller controls its lifetime; the
        /// requested page is read from orderedPage.Page.
        /// </summary>
        private delegate ServiceDefinitionHeaderSet GetServiceHeaderPage(ServiceWebServiceClient wsClient, DateTime? fromDate, DateTime? toDate, OrderedPage orderedPage);
        
        /// <summary>
        /// Unlike the header delegate, implementations open and dispose their own client, and they
        /// write the response's paging data back into the OrderedPage they are given.
        /// </summary>
        private delegate IEnumerable<TDefDto> GetServiceDefinitionPage<TDefDto>(DateTime? fromDate, DateTime? toDate, OrderedPage orderedPage) where TDefDto : DefinitionDto;

        /// <summary>
        /// Chooses the service operation by exact type match, so any other type, subclasses
        /// included, throws. Dates go over as ToString() text in the current culture's format, and
        /// a null date becomes an empty string; all other filter arguments are passed as null.
        /// </summary>
        private static GetServiceHeaderPage GetHeaderDelegate<TDef>() where TDef : Definition
        {
            var definitionType = typeof(TDef);
            
            if (definitionType == typeof(DefinitionResource))
            {
                return (wsc, fd, td, op) => wsc.GetResourceHeaders(null, null, fd.ToString(), td.ToString(), null, null, null, null, op.Page);
            }
            else if (definitionType == typeof(DefinitionPosition))
            {
                return (wsc, fd, td, op) => wsc.GetPositionHeaders(null, null, fd.ToString(), td.ToString(), null, null, null, op.Page);
            }
            else
            {
                throw new Exception("Unknown definition type.");
            }
        }

        /// <summary>
        /// Same exact-type dispatch as GetHeaderDelegate. The cast to IEnumerable&lt;TDefDto&gt;
        /// succeeds only when TDefDto is the produced DTO type or a base of it; otherwise it fails
        /// with an invalid cast when the delegate runs.
        /// </summary>
        private GetServiceDefinitionPage<TDefDto> GetDefinitionDelegate<TDef, TDefDto>()
            where TDef : Definition
            where TDefDto : DefinitionDto
        {
            var definitionType = typeof(TDef);

            if (definitionType == typeof(DefinitionResource))
            {
                return (pd, rd, p) => (IEnumerable<TDefDto>)GetServerResourcePage(pd, rd, p);
            }
            else if (definitionType == typeof(DefinitionPosition))
            {
                return (pd, rd, p) => (IEnumerable<TDefDto>)GetServerPositionPage(pd, rd, p);
            }
            else
            {
                throw new Exception("Unknown definition type.");
            }
        }

        /// <summary>
        /// Page 1 is fetched first, on its own, because its response fills orderedPage.PageCount,
        /// which sets the loop bounds. The remaining pages are then fetched in parallel, each with
        /// its own OrderedPage and client. Example: page 1 reports Page 1 and PageCount 4, so
        /// Parallel.For(2, 5) fetches pages 2, 3 and 4.
        /// </summary>
        private IEnumerable<DefinitionHeader> GetHeaderPages(DefinitionConfig defConfig, GetServiceHeaderPage getHeaderPage, IList<Exception> errors)
        {
            var fromDate = defConfig.LastUpdate;
            var toDate = defConfig.LastHeadersUpdate;

            var pageMap = new ConcurrentDictionary<int, IEnumerable<DefinitionHeader>>();
            var orderedPage = new OrderedPage();

            try
            {
                // Each fetch runs before GetOrAdd is called, because the value is passed as an
                // argument; the dictionary only stores the result under its page number.
                pageMap.GetOrAdd(1, GetHeaderPage(getHeaderPage, fromDate, toDate, orderedPage));
                Parallel.For(orderedPage.Page + 1, (orderedPage.PageCount.Value) + 1,
                    page => pageMap.GetOrAdd(page, GetHeaderPage(getHeaderPage, fromDate, toDate, new OrderedPage()
                    {
                        Page = page
                    })));
            }
            catch(Exception exception)
            {
                // Parallel.For wraps failures in an AggregateException, which
                // HandleWebServiceException returns unchanged; only a failure on page 1, or a
                // missing PageCount, arrives unwrapped. Pages stored before the failure are still
                // returned.
                errors.Add(HandleWebServiceException(exception));
            }

            // Pages are joined in ascending page order whatever order they finished in; the result
            // is a lazy query over the dictionary.
            return pageMap
                .OrderBy(kvp => kvp.Key)
                .Select(kvp => kvp.Value)
                .SelectMany(m => m);
        }

        /// <summary>
        /// Besides converting the headers, copies the response's item count, page count and page
        /// number into the caller's orderedPage; this is how GetHeaderPages learns PageCount from
        /// the first call.
        /// </summary>
        private IEnumerable<DefinitionHeader> GetHeaderPage(GetServiceHeaderPage getHeaderPage, DateTime? fromDate, DateTime? toDate, OrderedPage orderedPage)
        {
            var headers = new List<DefinitionHeader>();

            using (var client = GetWebServiceClient())
            {
                var headerSet = getHeaderPage(client, fromDate, toDate, orderedPage);

                orderedPage.ItemCount = headerSet.ItemCount;
                orderedPage.PageCount = headerSet.PageCount;
                orderedPage.Page = headerSet.Page;

                foreach (var header in headerSet.Headers)
                {
                    headers.Add(ConvertFromProxy(header));
                }
            }

            return headers;
        }

        /// <summary>
        /// A null proxy header produces a null entry in the result rather than being skipped.
        /// </summary>
        private static DefinitionHeader ConvertFromProxy(ServiceDefinitionHeader proxyModel)
        {
            var header = (DefinitionHeader)null;

            if (proxyModel != null)
            {
                header = new DefinitionHeader
                {
                    Id = proxyModel.Id,
                    Name = proxyModel.Name,
                    Status = proxyModel.Status,
                    Updated = proxyModel.Updated
                };
            }

            return header;
        }

        /// <summary>
        /// Works the same way as GetHeaderPages: page 1 is fetched first to learn PageCount, then
        /// the other pages in parallel; results are ordered by page number and partial results
        /// survive an error.
        /// </summary>
        private IEnumerable<TDefDto> GetDefinitionPages<TDefDto>(DefinitionConfig defConfig, GetServiceDefinitionPage<TDefDto> getDefinitionPage, IList<Exception> errors) where TDefDto : DefinitionDto
        {
            var fromDate = defConfig.LastUpdate;
            var toDate = defConfig.LastHeadersUpdate;

            var pageMap = new ConcurrentDictionary<int, IEnumerable<TDefDto>>();
            var orderedPage = new OrderedPage();

            try
            {
                pageMap.GetOrAdd(1, getDefinitionPage(fromDate, toDate, orderedPage));
                Parallel.For(orderedPage.Page + 1, (orderedPage.PageCount.Value) + 1,
                    page => pageMap.GetOrAdd(page, getDefinitionPage(fromDate, toDate, new OrderedPage()
                    {
                        Page = page
                    })));
            }
            catch (Exception exception)
            {
                errors.Add(HandleWebServiceException(exception));
            }

            return pageMap
                .OrderBy(kvp => kvp.Key)
                .Select(kvp => kvp.Value)
                .SelectMany(m => m);
        }

        /// <summary>
        /// Opens and disposes its own client. Unlike the header fetch, it also copies PageItemCount
        /// into orderedPage.
        /// </summary>
        private IEnumerable<DefinitionResourceDto> GetServerResourcePage(DateTime? fromDate, DateTime? toDate, OrderedPage orderedPage)
        {
            var resources = new List<DefinitionResourceDto>();

            using (var client = GetWebServiceClient())
            {
                var resourceSet = client.GetResources(null, null, fromDate.ToString(), toDate.ToString(), null, null, null, null, orderedPage.Page);

                orderedPage.ItemCount = resourceSet.ItemCount;
                orderedPage.PageCount = resourceSet.PageCount;
                orderedPage.Page = resourceSet.Page;
                orderedPage.PageItemCount = resourceSet.PageItemCount;

                foreach (var resource in resourceSet.Definitions)
                {
                    var rDto = ConvertFromProxy(resource);
                    resources.Add(rDto);
                }
            }

            return resources;
        }

        /// <summary>
        /// Copies the proxy into a new DTO tree, including each capability's nested type list. A
        /// null proxy gives null. Every child list on the DTO is a new list, even when the proxy's
        /// list is empty.
        /// </summary>
        private static DefinitionResourceDto ConvertFromProxy(ServiceResourceDefinition proxyModel)
        {
            DefinitionResourceDto resourceDto = null;

            if (proxyModel != null)
            {
                resourceDto = new DefinitionResourceDto
                {
                    Id = proxyModel.Id,
                    Tier = proxyModel.Tier,
                    Name = proxyModel.Name,
                    Status = proxyModel.Status,
                    StatusDescription = proxyModel.StatusDescription,
                    Updated = proxyModel.Updated,
                    Released = proxyModel.Released,
                    Category = proxyModel.Category,
                    CategoryNumber = proxyModel.CategoryNumber,
                    Description = proxyModel.Description,
                    PrimaryCoreCapability = proxyModel.PrimaryCoreCapability,
                    SecondaryCoreCapability = proxyModel.SecondaryCoreCapability,
                    Kind = proxyModel.Kind,
                    OverallFunction = proxyModel.OverallFunction,
                    CompositionOrdering = proxyModel.CompositionOrdering
                };

                resourceDto.SupportingCoreCapabilities = new List<DefinitionResourceCoreCapabilityDto>();
                foreach(var coreCap in proxyModel.SupportingCoreCapabilities)
                {
                    resourceDto.SupportingCoreCapabilities.Add(
                        new DefinitionResourceCoreCapabilityDto
                        {
                            Name = coreCap.Name
                        });
                }

                resourceDto.Capabilities = new List<DefinitionResourceCapabilityDto>();
                foreach (var cap in proxyModel.Capabilities)
                {
                    var resourceCapability = new DefinitionResourceCapabilityDto
                    {
                        Order = cap.Order,
                        Component = cap.Component,
                        Metric = cap.Metric,
                        Ability = cap.Ability,
                        Notes = cap.Notes
                    };

                    resourceCapability.Types = new List<DefinitionResourceCapabilityTypeDto>();
                    foreach (var capType in cap.Types)
                    {
                        resourceCapability.Types.Add(
                         new DefinitionResourceCapabilityTypeDto
                         {
                             Type = capType.Type,
                             Order = capType.Order,
                             Attribute = capType.Attribute
                         });
                    }

                    resourceDto.Capabilities.Add(resourceCapability);
                }

                resourceDto.Comments = new List<DefinitionResourceCommentDto>();
                foreach(var comment in proxyModel.Comments)
                {
                    resourceDto.Comments.Add(new DefinitionResourceCommentDto
                    {
                        Order = comment.Order,
                        Comment = comment.Comment
                    });
                }

                resourceDto.References = new List<DefinitionResourceReferenceDto>();
                foreach (var reference in proxyModel.References)
                {
                    resourceDto.References.Add(new DefinitionResourceReferenceDto
                    {
                        Order = reference.Order,
                        Reference = reference.Reference
                    });
                }

                resourceDto.Notes = new List<DefinitionResourceNoteDto>();
                foreach (var note in proxyModel.Notes)
                {
                    resourceDto.Notes.Add(new DefinitionResourceNoteDto
                    {
                        Order = note.Order,
                        Note = note.Note
                    });
                }
            }            

            return resourceDto;
        }

        /// <summary>
        /// Works like GetServerResourcePage; the position operation takes one filter argument fewer
        /// before the page number.
        /// </summary>
        private IEnumerable<DefinitionPositionDto> GetServerPositionPage(DateTime? fromDate, DateTime? toDate, OrderedPage orderedPage)
        {
            var positions = new List<DefinitionPositionDto>();
            using (var client = GetWebServiceClient())
            {
                var positionSet = client.GetPositions(null, null, fromDate.ToString(), toDate.ToString(), null, null, null, orderedPage.Page);
                orderedPage.ItemCount = positionSet.ItemCount;
                orderedPage.PageCount = positionSet.PageCount;
                orderedPage.Page = positionSet.Page;
                orderedPage.PageItemCount = positionSet.PageItemCount;

                foreach (var position in positionSet.Definitions)
                {
                    var positionDto = ConvertFromProxy(position);
                    positions.Add(positionDto);
                }
            }

            return positions;
        }

        /// <summary>
        /// Copies the proxy into a new DTO tree, including each category's nested type list; a null
        /// proxy gives null, and every child list is newly created.
        /// </summary>
        private static DefinitionPositionDto ConvertFromProxy(ServicePositionDefinition proxyModel)
        {
            DefinitionPositionDto positionDto = null;

            if (proxyModel != null)
            {
                positionDto = new DefinitionPositionDto
                {
                    Id = proxyModel.Id,
                    Tier = proxyModel.Tier,
                    Name = proxyModel.Name,
                    Status = proxyModel.Status,
                    StatusDescription = proxyModel.StatusDescription,
                    Updated = proxyModel.Updated,
                    Released = proxyModel.Released,
                    Category = proxyModel.Category,
                    CategoryNumber = proxyModel.CategoryNumber,                    
                    PrimaryCoreCapability = proxyModel.PrimaryCoreCapability,
                    SecondaryCoreCapability = proxyModel.SecondaryCoreCapability,
                    IsIndividual = proxyModel.IsIndividual,
                    IsWithTeam = proxyModel.IsWithTeam,
                    Team = proxyModel.Team,
                    IsWithUnit = proxyModel.IsWithUnit,
                    Unit = proxyModel.Unit
                };

                positionDto.SupportingCoreCapabilities = new List<DefinitionPositionCoreCapabilityDto>();
                foreach (var coreCap in proxyModel.SupportingCoreCapabilities)
                {
                    positionDto.SupportingCoreCapabilities.Add(
                        new DefinitionPositionCoreCapabilityDto
                        {
                            Name = coreCap.Name
                        });
                }

                positionDto.Types = new List<DefinitionPositionTypeDto>();
                foreach (var typeDef in proxyModel.Types)
                {
                    positionDto.Types.Add(new DefinitionPositionTypeDto
                    {
                        Order = typeDef.Order,
                        Type = typeDef.Type,
                        Description = typeDef.Description
                    });
                }

                positionDto.Categories = new List<DefinitionPositionCategoryDto>();
                foreach (var cat in proxyModel.Categories)
                {
                    var categoryDto = new DefinitionPositionCategoryDto
                    {
                        Order = cat.Order,
                        Category = cat.Category,
                        Notes = cat.Notes
                    };

                    categoryDto.Types = new List<DefinitionPositionCategoryTypeDto>();
                    foreach (var catType in cat.Types)
                    {
                        categoryDto.Types.Add(
                         new DefinitionPositionCategoryTypeDto
                         {
                             Type = catType.Type,
                             Order = catType.Order,
                             Criteria = catType.Criteria
                         });
                    }

                    positionDto.Categories.Add(categoryDto);
                }

                positionDto.OrderingSpecifications = new List<DefinitionPositionOrderingDto>();
                foreach (var posOrd in proxyModel.OrderingSpecifications)
                {
                    positionDto.OrderingSpecifications.Add(new DefinitionPositionOrderingDto
                    {
                        Order = posOrd.Order,
                        Specification = posOrd.Specification
                    });
                }

                positionDto.References = new List<DefinitionPositionReferenceDto>();
                foreach (var reference in proxyModel.References)
                {
                    positionDto.References.Add(new DefinitionPositionReferenceDto
                    {
                        Order = reference.Order,
                        Reference = reference.Reference
                    });
                }

                positionDto.Notes = new List<DefinitionPositionNoteDto>();
                foreach (var note in proxyModel.Notes)
                {
                    positionDto.Notes.Add(new DefinitionPositionNoteDto
                    {
                        Order = note.Order,
                        Note = note.Note
                    });
                }
            }           

            return positionDto;
        }

        /// <summary>
        /// The URL is read from settings on every call, so a changed URL applies to the next
        /// client. The binding configuration is loaded by the interface's name, so a binding entry
        /// with that name has to exist in configuration.
        /// </summary>
        private ServiceWebServiceClient GetWebServiceClient()
        {
            var url = _settings.GetValue<string>(CustomSettings.DefinitionServiceUrl);

            return new ServiceWebServiceClient(new BasicHttpBinding(nameof(IDefinitionBelrelinClient)),
                                               new EndpointAddress(url));
        }

        /// <summary>
        /// Turns endpoint-not-found and protocol failures into an exception naming the configured
        /// URL, with the original kept as the inner exception; any other exception, including an
        /// AggregateException wrapping one of these, is returned as it is.
        /// </summary>
        private Exception HandleWebServiceException(Exception exception)
        {
            switch (exception)
            {
                case EndpointNotFoundException _:
                case ProtocolException _:
                    var url = _settings.GetValue<string>(CustomSettings.DefinitionServiceUrl);
                    return new Exception("Definition Web Service is not available at: " + url, exception);
                default:
                    return exception;
            }
        }        
    }
}
