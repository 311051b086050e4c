/*
 * Gathers asset search results from several instances into one sorted, paged list.
 * InstanceAssetHeader flattens an instance and an asset into a serializable row.
 * InstanceAssetQuery and its offset subclass carry one instance's query, its rows and any
 * exception raised while running it. InstanceAssetQueryResults merges the successful queries,
 * orders and pages the combined rows, and records for each instance the offset its next page
 * should start from. Initialize needs OrderedPage, which only the constructors taking an
 * OrderProperty create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;

namespace Iris.Core.Model
{
    #region InstanceAssetHeader

    [Description("Asset")]
    [DataContract]
    public class InstanceAssetHeader
    {
        [DataMember]
        public int InstanceId { get; set; }
        [DataMember]
        [Display(Name = "Instance")]
        public string InstanceName { get; set; }

        [DataMember]
        public int OrgId { get; set; }
        [DataMember]
        [Display(Name = "Organization")]
        public string OrgName { get; set; }

        [DataMember]
        public int AssetId { get; set; }
        [DataMember]
        [Display(Name = "Asset")]
        public virtual string AssetName { get; set; }
        [DataMember]
        public string Status { get; set; }

        public InstanceAssetHeader() { }
        /// <summary>
        /// Either argument may be null; the fields for that side then keep their defaults. OrgName
        /// and Status are also left null when their navigation objects are not loaded.
        /// </summary>
        public InstanceAssetHeader(Instance instance, Asset asset)
        {
            if (instance != null)
            {
                InstanceId = instance.Id;
                InstanceName = instance.Name;
            }
            if (asset != null)
            {
                OrgId = asset.OrgId;
                if (asset.Org != null)
                    OrgName = asset.Org.Name;

                AssetId = asset.Id;
                AssetName = asset.Name;

                if (asset.Status != null)
                {
                    Status = asset.Status.Name;
                }
            }
        }
    }
    #endregion InstanceAssetHeader

    #region InstanceAssetQuery

    public class InstanceAssetQuery
    {
        public int InstanceId { get; set; }

        public Instance Instance { get; set; }

        public AssetQuery Query { get; set; }

        public IEnumerable<InstanceAssetHeader> Results { get; set; }

        public Exception Exception { get; set; }

        public InstanceAssetQuery(int instanceId, AssetQuery query)
        {
            InstanceId = instanceId;
            Query = query;
            // Results starts empty rather than null, so callers can enumerate it before any rows
            // arrive.
            Results = Enumerable.Empty<InstanceAssetHeader>();
        }
    }

    #endregion InstanceAssetQuery

    #region InstanceAssetQueryResults

    public class InstanceAssetQueryResults
    {
        /// <summary>
        /// Sort keys by asset, instance and organization name, handed to OrderedPage.GetPage when
        /// the merged rows are ordered.
        /// </summary>
        private readonly OrdererList<InstanceAssetHeader> _orderers;

        public IEnumerable<InstanceAssetHeader> Results { get; private set; }
        public IList<string> Errors { get; private set; }

        public IDictionary<int, int> InstanceNextOffsetMap { get; private set; }

        public OrderedPage OrderedPage { get; private set; }

        /// <summary>
        /// This overload leaves OrderedPage null, so calling Initialize on an object built only
        /// this way would fail at the GetPage call.
        /// </summary>
        public InstanceAssetQueryResults()
        {
            _orderers = new OrdererList<InstanceAssetHeader>();
            _orderers.Add(new Orderer<InstanceAssetHeader, string>(m => m.AssetName, true));
            _orderers.Add(new Orderer<InstanceAssetHeader, string>(m => m.InstanceName, true));
            _orderers.Add(new Orderer<InstanceAssetHeader, string>(m => m.OrgName, true));

            Results = Enumerable.Empty<InstanceAssetHeader>();
            Errors = new List<string>();
            InstanceNextOffsetMap = new Dictionary<int, int>();
        }

        public InstanceAssetQueryResults(OrderProperty orderProperty)
            : this()
        {
            OrderedPage = new OrderedPage(typeof(InstanceAssetHeader), orderProperty.OrderPropertyText, orderProperty.IsAscending);
        }

        public InstanceAssetQueryResults(IEnumerable<InstanceAssetQueryOffset> queries, OrderProperty orderProperty, int pageSize)
            : this(orderProperty)
        {
            Initialize(queries, pageSize);
        }

        /// <summary>
        /// Each successful query adds its offset, its item count, its rows and a map entry for its
        /// instance, while a failed one only adds its exception message to Errors. ItemCount must
        /// have a value, and an InstanceId seen twice makes the dictionary Add throw, which also
        /// happens if Initialize runs twice.
        /// </summary>
        public void Initialize(IEnumerable<InstanceAssetQueryOffset> queries, int pageSize)
        {
            var allResults = new List<InstanceAssetHeader>();
            var globalOffset = 0;
            var globalItemCount = 0;
            foreach (var q in queries)
            {
                if (q.Exception == null)
                {
                    globalOffset += q.OrderedOffset.Offset;
                    globalItemCount += q.OrderedOffset.ItemCount.Value;

                    allResults.AddRange(q.Results);
                    InstanceNextOffsetMap.Add(q.InstanceId, q.OrderedOffset.Offset);
                }
                else
                {
                    Errors.Add(q.Exception.Message);
                }
            }

            // Sorts all merged rows and keeps one page of at most pageSize rows.
            Results = OrderedPage.GetPage(allResults.AsQueryable(), _orderers, pageSize);
            OrderedPage.Offset = globalOffset;
            // Page is derived from the summed offsets: an offset of 20 with a page size of 10
            // gives ceil(21 / 10) = 3. A pageSize of zero makes the decimal division throw.
            OrderedPage.Page = Convert.ToInt32(Math.Ceiling((decimal)(globalOffset + 1) / (decimal)pageSize));
            OrderedPage.ItemCount = globalItemCount;
            // For example, 45 items at 10 per page give ceil(4.5) = 5 pages.
            OrderedPage.PageCount = Convert.ToInt32(Math.Ceiling((decimal)globalItemCount / (decimal)pageSize));
            // The smaller of the merged row count and the page size.
            OrderedPage.PageItemCount = allResults.Count < pageSize ? allResults.Count : pageSize;

            // Each row shown advances its instance's offset by one: an instance that started at
            // offset 10 and has 4 rows on this page ends at 14. A row whose InstanceId has no
            // entry in the map would throw here.
            foreach (var person in Results)
            {
                InstanceNextOffsetMap[person.InstanceId]++;
            }
        }
    }

    #endregion InstanceAssetQueryResults

    #region InstanceAssetQueryOffset

    public class InstanceAssetQueryOffset : InstanceAssetQuery
    {
        public OrderedOffset OrderedOffset { get; set; }

        public InstanceAssetQueryOffset(int instanceId, AssetQuery query, OrderedOffset orderedOffset)
            : base(instanceId, query)
        {
            OrderedOffset = orderedOffset;
        }
    }

    #endregion InstanceAssetQueryOffset
}
