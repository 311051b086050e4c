using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    /// <summary>
    /// Model for WEBEOCDATA table.
    /// </summary>
    [DataContract]
    [Table("WebEocData")]
    [Description("WebEOC Data")]
    public class WebEocData : ModelChildEntity<WebEoc>, IModelOrg
    {
        #region ModelChild<WebEoc>

        /// <summary>
        /// The inherited parent key is stored in the WebEocId column. WebEocId and WebEoc below are
        /// unmapped aliases over ParentId and Parent, so only this column is persisted.
        /// </summary>
        [Column("WebEocId", Order = 2)]
        public override int ParentId { get; set; }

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

        /// <summary>
        /// Returns an empty string rather than null when the parent is not loaded. OrgName and
        /// OperationName follow the same rule.
        /// </summary>
        [NotMapped]
        [Display(Name = "WebEOC Configuration")]
        public string WebEocName => Parent == null ? string.Empty : Parent.Name;

        #endregion

        #region IModelOrg
        
        [Display(Name = "Organization")]
        [DataMember]
        public int OrgId { get; set; }
        
        [ForeignKey("OrgId")]
        [JsonIgnore]
        public virtual Org Org { get; set; }

        [NotMapped]
        [Display(Name = "Organization")]
        public string OrgName => Org == null ? string.Empty : Org.Name;

        #endregion
        
        #region Overrides

        /// <summary>
        /// These rows have no name of their own, so a fixed placeholder is returned and kept out of
        /// both the database and serialized output.
        /// </summary>
        [NotMapped]
        [IgnoreDataMember]
        public override string Name => "N/A";

        #endregion
        
        /// <summary>
        /// Gets or sets the type of data that was sent to WebEOC.
        /// </summary>
        [DataMember]
        public WebEocType Type { get; set; }
        
        /// <summary>
        /// Concatenated list of internal IDs for matching.
        /// </summary>
        [Required]
        [StringLength(50)]
        [DataMember]
        public string InternalIds { get; set; }

        /// <summary>
        /// Gets or sets the external ID (WebEOC entry ID) corresponding to the
        /// InternalIds of the entity that was sent.
        /// </summary>
        [DataMember]
        public int? ExternalId { get; set; }

        /// <summary>
        /// Gets or sets the ID of the operation the entity belonged to when it was sent.
        /// </summary>
        [Display(Name = "Operation")]
        [DataMember]
        public int? OperationId { get; set; }

        [ForeignKey("OperationId")]
        [JsonIgnore]
        public virtual Operation Operation { get; set; }

        [NotMapped]
        [Display(Name = "Operation")]
        public string OperationName => Operation == null ? string.Empty : Operation.Name;

        /// <summary>
        /// Gets or sets the time at which the entity was last sent to WebEOC.
        /// </summary>
        [Display(Name = "Last Sent")]
        [DataMember]
        public DateTime? LastSent { get; set; }

        #region ModelChildEntity<WebEoc> Members
        
        /// <summary>Get deep copy of database entity 'Model'</summary>
        public override ModelChildEntity<WebEoc> Copy(bool deep = true, bool keepIds = true)
        {
            var newModel = new WebEocData();
            newModel.Copy(this, deep, keepIds);
            return newModel;
        }

        /// <summary>Creates deep copy of database entity 'source'</summary>
        public override void Copy(ModelChildEntity<WebEoc> sourceModel, bool deep = true, bool keepIds = true)
        {
            // A null source is also reported as an InvalidCastException, not as an
            // ArgumentNullException.
            if (sourceModel == null || !(sourceModel is WebEocData))
            {
                throw new InvalidCastException(
                    $"Model was expected to be non-null and of type: {typeof(WebEocData).Name}");
            }
            
            var model = (WebEocData) sourceModel;
            // Base fields are copied first. Only the foreign key ids are copied below, not the Org
            // and Operation objects, so a copy shows empty names until those are loaded.
            base.Copy(model, deep, keepIds);
            OrgId = model.OrgId;
            Type = model.Type;
            InternalIds = model.InternalIds;
            ExternalId = model.ExternalId;
            OperationId = model.OperationId;
            LastSent = model.LastSent;
        }

        #endregion
    }
}
