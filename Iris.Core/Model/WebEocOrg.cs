using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    /// <summary>
    /// Model for WEBEOCORG join table between
    /// WEBEOC and ORG tables.
    /// </summary>
    [DataContract]
    [Description("WebEOC Organization")]
    public class WebEocOrg : ModelChildJoin<WebEoc, Org>
    {
        #region ModelChild<WebEoc> Members

        /// <summary>
        /// WebEocId (order 1) and OrgId (order 2) are the two columns of this join row. The summary
        /// below states ParentId is a fixed primary key, so reassigning it changes which row this
        /// is.
        /// </summary>
        [Column("WebEocId", Order = 1)]
        public override int ParentId { get; set; }

        /// <summary>
        /// Gets or sets the id of the parent. This field is the fixed primary key of the join entity.
        /// Changing ParentId changes the primary key value.
        /// </summary>
        [NotMapped]
        [Display(Name = "WebEOC Configuration")]
        [DataMember]
        public int WebEocId
        {
            get => ParentId;
            set => ParentId = value;
        }

        [NotMapped]
        [JsonIgnore]
        public WebEoc WebEoc
        {
            get => Parent;
            set => Parent = value;
        }

        [NotMapped]
        [Display(Name = "WebEOC Configuration")]
        public string WebEocName => Parent == null ? string.Empty : Parent.Name;

        #endregion

        #region ModelChildJoin<WebEoc, Org> Members

        [Column("OrgId", Order = 2)]
        public override int JoinId { get; set; }
        
        [NotMapped]
        [Required]
        [Display(Name = "Organization")]
        [ViewOptions(Tooltip = "Please select an Organization from the dropdown list.")]
        [DataMember]
        public int OrgId
        {
            get => JoinId;
            set => JoinId = value;
        }

        [NotMapped]
        [JsonIgnore]
        public Org Org
        {
            get => Join;
            set => Join = value;
        }

        [NotMapped]
        [Display(Name = "Organization")]
        public string OrgName => Join == null ? string.Empty : Join.Name;

        /// <summary>
        /// The flag is kept apart from the value because null is a valid cached result and must not
        /// trigger another lookup.
        /// </summary>
        private bool _isLastSentInitialized;
        private DateTime? _lastSent;

        /// <summary>
        /// Gets or sets the time data for the scope/org combination was last sent.
        /// </summary>
        [Display(Name = "Last Sent")]
        [IgnoreDataMember]
        public DateTime? LastSent
        {
            get
            {
                if (_isLastSentInitialized)
                {
                    return _lastSent;
                }

                // Takes the latest LastSent among the parent's data rows for this org. Max over
                // nullable dates skips nulls. No match, or an unloaded Parent or Data, gives null.
                // For example, rows sent at 09:00, null and 11:30 give 11:30. The result is never
                // recomputed, so later changes to Parent, Data or JoinId are not reflected.
                _lastSent = Parent?.Data?.Where(wd => wd.OrgId == JoinId).Select(wd => wd.LastSent).DefaultIfEmpty().Max();
                _isLastSentInitialized = true;

                return _lastSent;
            }
        }

        #endregion
    }

    /// <summary>
    /// For each organization, we track counts for 
    /// each type of data that gets sent.
    /// </summary>
    public class WebEocSendCounts
    {
        /// <summary>
        /// Gets the Types that were found in the counts dictionaries.
        /// </summary>
        public IEnumerable<WebEocType> Types => AddedCountMap.Keys
            .Concat(UpdatedCountMap.Keys)
            .Concat(DeletedCountMap.Keys)
            .Distinct()
            .OrderBy(t => t.ToString());

        /// <summary>
        /// Gets the added count map.
        /// </summary>
        public ConcurrentDictionary<WebEocType, int> AddedCountMap { get; private set; }

        /// <summary>
        /// Gets the updated count map.
        /// </summary>
        public ConcurrentDictionary<WebEocType, int> UpdatedCountMap { get; private set; }
        
        /// <summary>
        /// Gets the deleted count map.
        /// </summary>
        public ConcurrentDictionary<WebEocType, int> DeletedCountMap { get; private set; }

        public WebEocSendCounts()
        {
            // All three maps start empty, so a type appears in Types only after its first
            // increment.
            AddedCountMap = new ConcurrentDictionary<WebEocType, int>();
            UpdatedCountMap = new ConcurrentDictionary<WebEocType, int>();
            DeletedCountMap = new ConcurrentDictionary<WebEocType, int>();
        }

        public void IncrementAdd(WebEocType type)
        {
            // Stores 1 on the first increment and adds one after that, without losing counts
            // across threads. The update delegate may run more than once under contention, so it
            // must stay free of side effects.
            AddedCountMap.AddOrUpdate(type, // key
                1, // value if key does not exist
                (t, c) => c + 1); // function to update value if key already exists
        }

        public void IncrementUpdate(WebEocType type)
        {
            UpdatedCountMap.AddOrUpdate(type, // key
                1, // value if key does not exist
                (t, c) => c + 1); // function to update value if key already exists
        }

        public void IncrementDelete(WebEocType type)
        {
            DeletedCountMap.AddOrUpdate(type, // key
                1, // value if key does not exist
                (t, c) => c + 1); // function to update value if key already exists
        }
    }

    /// <summary>
    /// Object to hold results for given WebEOC record.
    /// </summary>
    public class WebEocSendResults
    {
        /// <summary>
        /// Gets the <see cref="WebEoc"/> record associated with these results.
        /// </summary>
        public WebEoc WebEoc { get; private set; }

        /// <summary>
        /// Gets all organizations assigned to the <see cref="WebEoc"/> record.
        /// </summary>
        public ConcurrentDictionary<int, Org> OrgMap { get; private set; }

        /// <summary>
        /// Gets the counts of data sent to WebEOC per organization.
        /// </summary>
        public ConcurrentDictionary<Org, WebEocSendCounts> OrgCountMap { get; private set; }

        /// <summary>
        /// Gets the list of exceptions that occured. As counts are updated, any exceptions are
        /// added to this collection and logged after the process is complete.
        /// </summary>
        public ConcurrentBag<Exception> Exceptions { get; private set; }

        public WebEocSendResults(WebEoc webEoc, IEnumerable<Org> orgs)
        {
            WebEoc = webEoc;
            
            OrgMap = new ConcurrentDictionary<int, Org>();
            OrgCountMap = new ConcurrentDictionary<Org, WebEocSendCounts>();
            Exceptions = new ConcurrentBag<Exception>();
            
            // For duplicate org ids the first Org is kept. A null sequence or a null element
            // throws here.
            foreach (var o in orgs) OrgMap.TryAdd(o.Id, o);
        }

        /// <summary>
        /// Increments the added counter for the organization.
        /// </summary>
        /// <param name="orgId">The organization ID.</param>
        /// <param name="type">The <see cref="WebEocType"/> to add.</param>
        public void IncrementAdd(int orgId, WebEocType type)
        {
            var counts = GetOrgCounts(orgId);
            counts.IncrementAdd(type);
        }
        
        /// <summary>
        /// Increments the updated counter for the organization.
        /// </summary>
        /// <param name="orgId">The organization ID.</param>
        /// <param name="type">The <see cref="WebEocType"/> to update.</param>
        public void IncrementUpdate(int orgId, WebEocType type)
        {
            var counts = GetOrgCounts(orgId);
            counts.IncrementUpdate(type);
        }
        
        /// <summary>
        /// Increments the deleted counter for the organization.
        /// </summary>
        /// <param name="orgId">The organization ID.</param>
        /// <param name="type">The <see cref="WebEocType"/> to delete.</param>
        public void IncrementDelete(int orgId, WebEocType type)
        {
            var counts = GetOrgCounts(orgId);
            counts.IncrementDelete(type);
        }

        /// <summary>
        /// Gets the <see cref="WebEocSendCounts"/> record for the organization.
        /// </summary>
        /// <param name="orgId">The organization ID.</param>
        /// <returns>The <see cref="WebEocSendCounts"/> record for the organization.</returns>
        private WebEocSendCounts GetOrgCounts(int orgId)
        {
            if (OrgMap.TryGetValue(orgId, out Org org))
            {
                // The key is always the Org instance held in OrgMap, so one id maps to one entry
                // even if Org compares by reference. A new counts object is built on every call
                // and discarded when one already exists. Concurrent callers all get the stored
                // instance.
                return OrgCountMap.GetOrAdd(org, new WebEocSendCounts());
            }
            
            // An org not passed to the constructor cannot be counted. It fails here instead of
            // getting a new entry.
            throw new Exception("Organization not found in dictionary");
        }
    }
}
