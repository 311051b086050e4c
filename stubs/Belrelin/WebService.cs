// Stand-in for the Belrelin definition library's SOAP service (Belrelin.Core.Api.V2 WebService): the contract as IRIS's
// proxy Iris.Core.BelrelinWebService.WebService declares it (same contract name, namespace, SOAP actions, parameter names),
// reduced to the operations DefinitionBelrelinClient calls: GetResourceHeaders, GetResources, GetPositionHeaders and
// GetPositions, each filtered and paged over the definitions loaded at start (see Program.cs).
// The set types answer the proxy's DataContracts PagedResult, DefinitionHeaderSet, ResourceDefinitionSet and
// PositionDefinitionSet; the definitions themselves are 007's Belrelin.Core.Api.V2 DTOs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using Belrelin.Core.Api.V2;

namespace Belrelin
{
    [ServiceContract(Name = "WebService", Namespace = Namespaces.Api)]
    public interface IWebService
    {
        [OperationContract(Action = Namespaces.Api + "/WebService/GetResourceHeaders", ReplyAction = Namespaces.Api + "/WebService/GetResourceHeadersResponse")]
        DefinitionHeaderSet GetResourceHeaders(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page);

        [OperationContract(Action = Namespaces.Api + "/WebService/GetResources", ReplyAction = Namespaces.Api + "/WebService/GetResourcesResponse")]
        ResourceDefinitionSet GetResources(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page);

        [OperationContract(Action = Namespaces.Api + "/WebService/GetPositionHeaders", ReplyAction = Namespaces.Api + "/WebService/GetPositionHeadersResponse")]
        DefinitionHeaderSet GetPositionHeaders(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page);

        [OperationContract(Action = Namespaces.Api + "/WebService/GetPositions", ReplyAction = Namespaces.Api + "/WebService/GetPositionsResponse")]
        PositionDefinitionSet GetPositions(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page);
    }

    [DataContract(Name = "PagedResult", Namespace = Namespaces.Api)]
    public class PagedResult
    {
        [DataMember(Order = 0)]
        public int ItemCount { get; set; }

        [DataMember(Order = 1)]
        public int PageCount { get; set; }

        [DataMember(Order = 2)]
        public int Page { get; set; }

        [DataMember(Order = 3)]
        public int PageItemCount { get; set; }
    }

    [DataContract(Name = "DefinitionHeaderSet", Namespace = Namespaces.Api)]
    public class DefinitionHeaderSet : PagedResult
    {
        [DataMember]
        public List<DefinitionHeader> Headers { get; set; }
    }

    [DataContract(Name = "ResourceDefinitionSet", Namespace = Namespaces.Api)]
    public class ResourceDefinitionSet : PagedResult
    {
        [DataMember]
        public List<DefinitionResourceDto> Definitions { get; set; }
    }

    [DataContract(Name = "PositionDefinitionSet", Namespace = Namespaces.Api)]
    public class PositionDefinitionSet : PagedResult
    {
        [DataMember]
        public List<DefinitionPositionDto> Definitions { get; set; }
    }

    /// <summary>
    /// Filters: name (part of the name), status, category, kind (resources) and coreCapability (primary, secondary or
    /// supporting) match case-insensitively when given; updatedFrom/updatedTo (DateTime text, as the client's
    /// DateTime?.ToString() writes it; empty = open) bound Updated inclusively; missionArea is accepted and not applied
    /// (the definition DTOs carry no mission area). Ordered by id; pages start at 1, page &lt; 1 is page 1.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple,
        Namespace = Namespaces.Api, IncludeExceptionDetailInFaults = true)]
    public class WebService : IWebService
    {
        private readonly List<DefinitionResourceDto> _resources;
        private readonly List<DefinitionPositionDto> _positions;
        private readonly int _pageSize;

        public WebService(IEnumerable<DefinitionResourceDto> resources, IEnumerable<DefinitionPositionDto> positions, int pageSize)
        {
            _resources = resources.OrderBy(d => d.Id, StringComparer.OrdinalIgnoreCase).ToList();
            _positions = positions.OrderBy(d => d.Id, StringComparer.OrdinalIgnoreCase).ToList();
            _pageSize = pageSize;
        }

        public DefinitionHeaderSet GetResourceHeaders(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page)
        {
            var found = FindResources(name, status, updatedFrom, updatedTo, category, coreCapability, kind);
            return Paged(found, page, new DefinitionHeaderSet(), (set, items) => set.Headers = items.Select(Header).ToList());
        }

        public ResourceDefinitionSet GetResources(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, string kind, int page)
        {
            var found = FindResources(name, status, updatedFrom, updatedTo, category, coreCapability, kind);
            return Paged(found, page, new ResourceDefinitionSet(), (set, items) => set.Definitions = items);
        }

        public DefinitionHeaderSet GetPositionHeaders(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page)
        {
            var found = Find(_positions, name, status, updatedFrom, updatedTo, category, coreCapability, d => d.SupportingCoreCapabilities?.Select(c => c.Name));
            return Paged(found, page, new DefinitionHeaderSet(), (set, items) => set.Headers = items.Select(Header).ToList());
        }

        public PositionDefinitionSet GetPositions(string name, string status, string updatedFrom, string updatedTo, string category, string missionArea, string coreCapability, int page)
        {
            var found = Find(_positions, name, status, updatedFrom, updatedTo, category, coreCapability, d => d.SupportingCoreCapabilities?.Select(c => c.Name));
            return Paged(found, page, new PositionDefinitionSet(), (set, items) => set.Definitions = items);
        }

        private List<DefinitionResourceDto> FindResources(string name, string status, string updatedFrom, string updatedTo, string category, string coreCapability, string kind)
        {
            return Find(_resources, name, status, updatedFrom, updatedTo, category, coreCapability, d => d.SupportingCoreCapabilities?.Select(c => c.Name))
                .Where(d => Empty(kind) || Same(d.Kind, kind))
                .ToList();
        }

        private static List<TDto> Find<TDto>(IEnumerable<TDto> definitions, string name, string status, string updatedFrom, string updatedTo,
            string category, string coreCapability, Func<TDto, IEnumerable<string>> supporting) where TDto : DefinitionDto
        {
            var from = ParseDate(updatedFrom, nameof(updatedFrom));
            var to = ParseDate(updatedTo, nameof(updatedTo));

            return definitions
                .Where(d => Empty(name) || (d.Name ?? "").IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                .Where(d => Empty(status) || Same(d.Status, status))
                .Where(d => from == null || d.Updated >= from.Value)
                .Where(d => to == null || d.Updated <= to.Value)
                .Where(d => Empty(category) || Same(d.Category, category))
                .Where(d => Empty(coreCapability) || Same(d.PrimaryCoreCapability, coreCapability) || Same(d.SecondaryCoreCapability, coreCapability)
                            || (supporting(d) ?? Enumerable.Empty<string>()).Any(c => Same(c, coreCapability)))
                .ToList();
        }

        private TSet Paged<TSet, TDto>(List<TDto> found, int page, TSet set, Action<TSet, List<TDto>> fill) where TSet : PagedResult
        {
            var pageCount = (found.Count + _pageSize - 1) / _pageSize;
            var items = found.Skip((Math.Max(page, 1) - 1) * _pageSize).Take(_pageSize).ToList();

            set.ItemCount = found.Count;
            set.PageCount = pageCount;
            set.Page = Math.Max(page, 1);
            set.PageItemCount = items.Count;
            fill(set, items);
            Console.WriteLine($"{DateTime.Now:s} {typeof(TSet).Name} page {set.Page}/{pageCount}: {items.Count} of {found.Count}");
            return set;
        }

        private static DefinitionHeader Header(DefinitionDto definition)
        {
            return new DefinitionHeader { Id = definition.Id, Name = definition.Name, Status = definition.Status, Updated = definition.Updated };
        }

        private static DateTime? ParseDate(string text, string parameter)
        {
            if (Empty(text))
                return null;
            DateTime date;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            throw new FaultException($"{parameter} is not a date: {text}");
        }

        private static bool Empty(string text) => string.IsNullOrWhiteSpace(text);

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
