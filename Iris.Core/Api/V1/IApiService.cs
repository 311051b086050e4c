/*
 * Declares the version 1 read contract for an instance, its orgs and its resources, and the XML
 * namespace string for that version's contracts. Every operation takes an ip string first. List
 * and search calls also take a Miroro OrderedOffset. Resource data comes in two shapes: header
 * sets and full resource sets.
 */
namespace Iris.Core.Api.V1
{
    /// <summary>
    /// Inherits the shared Iris.Core.Api.IApiService contract and IDisposable, so whoever obtains
    /// an implementation must dispose it.
    /// </summary>
    public interface IApiService : Iris.Core.Api.IApiService, System.IDisposable
    {
        Iris.Core.Api.V1.InstanceDto GetInstance(string ip);
        System.Collections.Generic.IEnumerable<Iris.Core.Api.V1.OrgDto> GetOrgs(string ip);
        /// <summary>
        /// Each header or full-resource call has an all-orgs form and an orgId form, and the two
        /// are told apart only by argument count.
        /// </summary>
        Iris.Core.Api.V1.ResourceHeaderSetDto GetResourceHeaders(string ip, Miroro.Common.Core.Utility.OrderedOffset orderedOffset);
        Iris.Core.Api.V1.ResourceHeaderSetDto GetResourceHeaders(string ip, int orgId, Miroro.Common.Core.Utility.OrderedOffset orderedOffset);
        /// <summary>
        /// The string and ResourceQuery search overloads differ only in the type of query, so
        /// passing a bare null literal there will not compile because the call is ambiguous.
        /// </summary>
        Iris.Core.Api.V1.ResourceHeaderSetDto SearchResourceHeaders(string ip, string query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset);
        Iris.Core.Api.V1.ResourceHeaderSetDto SearchResourceHeaders(string ip, int orgId, string query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset);
        Iris.Core.Api.V1.ResourceHeaderSetDto SearchResourceHeaders(string ip, Iris.Core.Model.ResourceQuery query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset);
        Iris.Core.Api.V1.ResourceSetDto GetResources(string ip, Miroro.Common.Core.Utility.OrderedOffset orderedOffset);
        Iris.Core.Api.V1.ResourceSetDto GetResources(string ip, int orgId, Miroro.Common.Core.Utility.OrderedOffset orderedOffset);
        Iris.Core.Api.V1.ResourceSetDto SearchResources(string ip, string query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset);
        Iris.Core.Api.V1.ResourceSetDto SearchResources(string ip, int orgId, string query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset);
        Iris.Core.Api.V1.ResourceSetDto SearchResources(string ip, Iris.Core.Model.ResourceQuery query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset);
        Iris.Core.Api.V1.ResourceDto GetResource(string ip, int id);
        Belrelin.Core.Api.V2.DefinitionResourceDto GetResourceDefinition(string ip, int id);
    }
    public static class Namespaces
    {
        /// <summary>
        /// Declared const so it can appear in attribute arguments.
        /// </summary>
        public const string Api = "http://www.ptaccenter.org/Iris.Core.Api.V1";
    }
}
