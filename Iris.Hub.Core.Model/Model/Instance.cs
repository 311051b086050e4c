/*
 * Holds what the hub knows about one reporting IRIS instance: identity, version, platform, contact
 * and organization details, directory opt-in, update counters and its per-metric rows. Validation
 * attributes cap each string at a fixed length, and the display and tooltip attributes label these
 * fields for forms. Copy(bool, bool) creates a blank Instance and fills it through
 * Copy(ModelEntity, bool, bool). That overload copies base fields first, then every scalar
 * declared here, and for a deep copy it rebuilds the Metrics list as new InstanceMetric objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Miroro.Common.Core.Model;

namespace Iris.Hub.Core.Model
{

    [DataContract]
    public class Instance : ModelEntity
    {
        [Required]
        [StringLength(36)]
        [Display(Name = "Instance ID")]
        [DataMember]
        public string InstanceId { get; set; }

        [StringLength(100)]
        [Display(Name = "Instance Name")]
        [DataMember]
        [ViewOptions(Tooltip = "Enter a user friendly Instance Name for your IRIS instance. At your discretion this information will be utilized to share resource data with other IRIS instances. Note: Maximum character length of 100.")]
        // base class: override name in order to show ViewOptions attribute
        public override string Name { get; set; }

        [Required]
        [StringLength(15)]
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// This is the instance-wide send switch. Each InstanceMetric also has its own IsSending
        /// flag, and Copy carries both.
        /// </summary>
        [Display(Name = "Send Metrics")]
        [DataMember]
        public bool IsSending { get; set; }

        [Required]
        [StringLength(150)]
        [Display(Name = "Operating System")]
        [DataMember]
        public string OperatingSystem { get; set; }

        [Required]
        [StringLength(150)]
        [DataMember]
        public string Database { get; set; }

        [StringLength(100)]
        [Display(Name = "Contact")]
        [DataMember]
        [ViewOptions(Tooltip = "Enter a Point of Contact (POC) Name for your IRIS instance.  This should be an individual responsible for allowing IRIS to IRIS data sharing with other organizations/IRIS instances.")]
        public string ContactName { get; set; }

        [EmailAddress]
        [StringLength(255)]
        [Display(Name = "E-mail")]
        [DataMember]
        [ViewOptions(Tooltip = "Enter an E-Mail address of the Point of Contact (POC) Name for your IRIS instance.")]
        public string ContactEmail { get; set; }

        [Phone]
        [StringLength(25)]
        [Display(Name = "Phone")]
        [DataMember]
        [ViewOptions(Tooltip = "Enter a Phone Number for the Point of Contact (POC).")]
        public string ContactPhone { get; set; }

        [StringLength(100)]
        [Display(Name = "Organization")]
        [DataMember]
        [ViewOptions(Tooltip = "Enter an Organization Name for your IRIS instance. Note:  Maximum character length of 100.")]
        public string OrganizationName { get; set; }

        [StringLength(50)]
        [Display(Name = "City")]
        [DataMember]
        [ViewOptions(Tooltip = "Enter the City for this Organization")]
        public string OrganizationCity { get; set; }

        [StringLength(20)]
        [Display(Name = "State/Province")]
        [DataMember]
        [ViewOptions(Tooltip = "Enter the State/Province for this Organization")]
        public string OrganizationStateOrProvince { get; set; }

        /// <summary>
        /// Ten characters is exactly the longest accepted form: '12345-1234' is 5 digits, a hyphen
        /// and 4 digits, while the Canadian form 'A1B 3C4' is 7.
        /// </summary>
        [StringLength(10)]
        [RegularExpression(@"^(\d{5}(-\d{4})?)|([A-Za-z]\d[A-Za-z] \d[A-Za-z]\d)$", ErrorMessage = "Invalid postal code")]
        [DataType(DataType.PostalCode)]
        [Display(Name = "Postal Code")]
        [DataMember]
        [ViewOptions(Tooltip = "Enter the Postal Code of this Organization with the format: '12345' or '12345-1234' or 'A1B 3C4' (Canada)")]
        public string OrganizationPostalCode { get; set; }

        /// <summary>
        /// The estimated user count is kept as text of up to 25 characters, so nothing here checks
        /// that it is numeric.
        /// </summary>
        [StringLength(25)]
        [Display(Name = "Supported Population")]
        [DataMember]
        [ViewOptions(Tooltip = "Enter the estimated total number of users which will be supported by this Organization.")]
        public string OrganizationSupportedPopulation { get; set; }

        /// <summary>
        /// This is the opt-in flag for the directory. The DirectoryListingDto constructor does not
        /// read it and converts any model it is given.
        /// </summary>
        [Display(Name = "Listed in Directory")]
        [DataMember]
        public bool IsDirectoryListable { get; set; }

        [StringLength(2000)]
        [Display(Name = "Application API URL")]
        [DataMember]
        public string ApplicationApiUrl { get; set; }

        [Display(Name = "Total Updates")]
        [DataMember]
        public int TotalUpdates { get; set; }

        /// <summary>
        /// FirstUpdated is nullable, unlike Updated, so an instance can exist before its first
        /// update is recorded. Both display in a 12-hour month/day/year format with AM/PM.
        /// </summary>
        [Display(Name = "First Updated")]
        [DisplayFormat(DataFormatString = "{0:MM/dd/yyyy hh:mm tt}")]
        [DataMember]
        public DateTime? FirstUpdated { get; set; }

        [Display(Name = "Last Updated")]
        [DisplayFormat(DataFormatString = "{0:MM/dd/yyyy hh:mm tt}")]
        [DataMember]
        public DateTime Updated { get; set; }

        [Required]
        [StringLength(45)]
        [Display(Name = "IP Address")]
        [DataMember]
        public string IpAddress { get; set; }

        /// <summary>
        /// Metrics is excluded from the data contract, so serializing an instance carries none of
        /// its metric rows.
        /// </summary>
        [IgnoreDataMember]
        public virtual IList<InstanceMetric> Metrics { get; set; }

        /// <summary>
        /// Returns a new Instance filled by the overload below; deep and keepIds are passed
        /// straight through.
        /// </summary>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var copy = new Instance();
            copy.Copy(this, deep, keepIds);
            return copy;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // Throws InvalidCastException for null or for any model that is not an Instance,
            // before any field is touched. A subclass passes the is test.
            if (sourceModel == null || (!(sourceModel is Instance)))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(Instance).Name);

            var objectToCopy = (Instance)sourceModel;
            // The base class copies its own fields here. Name is overridden in this class but not
            // assigned below, so it reaches the copy only through base.Copy.
            base.Copy(objectToCopy, deep, keepIds);

            InstanceId = objectToCopy.InstanceId;
            Version = objectToCopy.Version;
            IsSending = objectToCopy.IsSending;
            OperatingSystem = objectToCopy.OperatingSystem;
            Database = objectToCopy.Database;
            ContactName = objectToCopy.ContactName;
            ContactEmail = objectToCopy.ContactEmail;
            ContactPhone = objectToCopy.ContactPhone;
            OrganizationName = objectToCopy.OrganizationName;
            OrganizationCity = objectToCopy.OrganizationCity;
            OrganizationStateOrProvince = objectToCopy.OrganizationStateOrProvince;
            OrganizationPostalCode = objectToCopy.OrganizationPostalCode;
            OrganizationSupportedPopulation = objectToCopy.OrganizationSupportedPopulation;
            IsDirectoryListable = objectToCopy.IsDirectoryListable;
            ApplicationApiUrl = objectToCopy.ApplicationApiUrl;
            TotalUpdates = objectToCopy.TotalUpdates;
            FirstUpdated = objectToCopy.FirstUpdated;
            Updated = objectToCopy.Updated;
            IpAddress = objectToCopy.IpAddress;

            // Metrics are rebuilt only for a deep copy from a non-empty list. Otherwise the
            // target's Metrics is left untouched.
            if (deep && objectToCopy.Metrics != null && objectToCopy.Metrics.Count > 0)
            {
                Metrics = new List<InstanceMetric>(objectToCopy.Metrics.Count);
                foreach (var joinModel in objectToCopy.Metrics)
                {
                    // Each row is a new object. When keepIds is false, ParentId becomes 0 so the
                    // row is not tied to the source instance, while JoinId still points at the
                    // same metric type. The Parent and Join navigation objects are not set.
                    Metrics.Add(new InstanceMetric
                    {
                        ParentId = keepIds ? joinModel.ParentId : 0,
                        JoinId = joinModel.JoinId,
                        IsSending = joinModel.IsSending,
                        Total = joinModel.Total,
                        TotalUpdates = joinModel.TotalUpdates,
                        Updated = joinModel.Updated,
                        IpAddress = joinModel.IpAddress
                    });
                }
            }
        }
    }
}
