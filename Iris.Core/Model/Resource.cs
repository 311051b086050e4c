/*
 * Models a resource as an asset, adding an alias, typing definition, type, owner, manufacturer,
 * model and serial number, plus child collections of certifications, contacts, contact groups,
 * contracts, text, custom attribute values, files and links. Each id property is paired with a
 * navigation property and a read-only name that falls back to an empty string when the navigation
 * is null. Mutual-aid readiness and the deficiency list extend the base checks with the same three
 * rules: a nonzero definition, at least one contact or contact group, and a nonzero owner. Copy
 * fills a resource through the base copy, then its own scalars, then, on a deep copy, rebuilds its
 * child collections.
 */
using Iris.Hub.Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Belrelin.Core.Model;
using Miroro.Common.Core.Model;
using Miroro.Common.Core;

namespace Iris.Core.Model
{
    /// <summary>
    /// Under [DataContract], the members declared here join data-contract serialization only where
    /// they carry [DataMember]; the child collections are also hidden from Json.NET by
    /// [JsonIgnore].
    /// </summary>
    [DataContract]
    public class Resource : Asset, IFiles<ResourceFile>, ILinks<ResourceLink>
    {
		/// <summary>
		/// Overridden to cap the name at 255 characters for validation and to attach its tooltip.
		/// </summary>
		[StringLength(255)]
		[ViewOptions(Tooltip = "Enter Resource Name.  Example: Fire Truck - Aerial (Ladder or Platform) 1")]
		public override string Name { get; set; }

		[StringLength(255)]
		[ViewOptions(Tooltip = "Enter Resource Alias Name.  Example:  LAFD LT1")]
		[DataMember]
		public string Alias { get; set; }

		[ViewOptions(Tooltip = "Select a Resource Definition.")]
        [Display(Name = "Resource Typing Definition")]
		[DataMember]
		public int? DefinitionId { get; set; }
		
        [ForeignKey("DefinitionId")]
        [Display(Name = "Resource Typing Definition")]
		public virtual Belrelin.Core.Model.Resource.DefinitionResource Definition { get; set; }
		
        /// <summary>
        /// Computed, not stored ([NotMapped]); gives an empty string instead of throwing when
        /// Definition is not set, and the other *Name properties below follow the same pattern.
        /// </summary>
        [NotMapped]
        [Display(Name = "Resource Typing Definition")]
        public string DefinitionName { get { return (Definition == null) ? string.Empty : Definition.Name; } }

		[ViewOptions(Tooltip = "Select a Resource Definition Type.")]
		[Display(Name = "Type")]
		[DataMember]
		public int? TypeId { get; set; }
		
        [ForeignKey("TypeId")]
        public virtual DefinitionType Type { get; set; }
		
        [NotMapped]
        [Display(Name = "Type")]
        public string TypeName { get { return (Type == null) ? string.Empty : Type.Name; } }

		/// <summary>
		/// The location members are overridden to attach display names and tooltips;
		/// HomeLocationName and PresentLocationName just return the base value.
		/// </summary>
		[ViewOptions(Tooltip = "Select a Home Location or Create a new one.")]
        [Display(Name = "Home Location")]
		public override int? HomeLocationId { get; set; }
		[Display(Name = "Home Location")]
		public override Location HomeLocation { get; set; }

        [Display(Name = "Home Location")]
        public override string HomeLocationName { get { return base.HomeLocationName; } }
		
		[ViewOptions(Tooltip = "Select if Present Location is same as Home Location.")]
		[Display(Name = "Same as Home")]
		public override bool PresentLocationSameAsHome { get; set; }

		[ViewOptions(Tooltip = "Select a Present Location or Create a new one.")]
		[Display(Name = "Present Location")]
		public override int? PresentLocationId { get; set; }
		[Display(Name = "Present Location")]
		public override Location PresentLocation { get; set; }

        [Display(Name = "Present Location")]
        public override string PresentLocationName { get { return base.PresentLocationName; } }

		[ViewOptions(Tooltip = "Select a Resource Owner or create a new one.")]
		[Display(Name = "Owner")]
		[DataMember]
		public int? OwnerId { get; set; }
		
        [ForeignKey("OwnerId")]
        [Display(Name = "Owner")]
        public virtual Owner Owner { get; set; }
		
        [NotMapped]
        [Display(Name = "Owner")]
        public string OwnerName { get { return (Owner == null) ? string.Empty : Owner.Name; } }

		[ViewOptions(Tooltip = "Select a Manufacturer from the list or Create a new one.")]
		[Display(Name = "Manufacturer")]
		[DataMember]
		public int? ManufacturerId { get; set; }
		
        [ForeignKey("ManufacturerId")]
        public virtual Manufacturer Manufacturer { get; set; }
		
        [NotMapped]
        [Display(Name = "Manufacturer")]
        public string ManufacturerName { get { return (Manufacturer == null) ? string.Empty : Manufacturer.Name; } }

		[ViewOptions(Tooltip = "Select a Model from the list or Create a new one.")]
		[Display(Name = "Model")]
		[DataMember]
		public int? ModelId { get; set; }
		
        [ForeignKey("ModelId")]
        public virtual ManufacturerModel Model { get; set; }
		
        [NotMapped]
        [Display(Name = "Model")]
        public string ModelName { get { return (Model == null) ? string.Empty : Model.Name; } }

		[StringLength(50)]
		[ViewOptions(Tooltip = "Enter the Resource Serial Number or edit the information for an existing one.")]
		[Display(Name = "Serial Number")]
		[DataMember]
		public string SerialNumber { get; set; }
		
        /// <summary>
        /// These child collections may be null; the readiness checks and Copy test for null before
        /// using them.
        /// </summary>
        [JsonIgnore]
        public virtual IList<ResourceCertification> Certifications { get; set; }

        [Display(Name = "Point of Contacts")]
        [JsonIgnore]
        public virtual IList<ResourceContact> Contacts { get; set; }

        [ViewOptions(Tooltip = "Select a Contact Group from the list or Create a new one.")]
        [Display(Name = "Contact Groups")]
        [JsonIgnore]
        public virtual IList<ResourceContactGroup> ContactGroups { get; set; }

        [JsonIgnore]
        public virtual IList<ResourceContract> Contracts { get; set; }

        [JsonIgnore]
        public virtual IList<ResourceText> Text { get; set; }
		[Display(Name = "Custom Attributes")]
		[JsonIgnore]
        public virtual IList<ResourceCustomAttributeValue> CustomAttributeValues { get; set; }
		[JsonIgnore]
        public virtual IList<ResourceFile> Files { get; set; }
		/// <summary>
		/// Explicit IFiles implementation that exposes the IList as an ICollection; because the
		/// setter casts, a collection assigned through the interface must be a
		/// List&lt;ResourceFile&gt;.
		/// </summary>
		[JsonIgnore]
		ICollection<ResourceFile> IFiles<ResourceFile>.Files
		{
			get { return Files; }
			set { Files = (List<ResourceFile>) value; }
		}
		[JsonIgnore]
		public virtual IList<ResourceLink> Links { get; set; }
		/// <summary>
		/// Same pattern as Files: a collection set through ILinks must be a
		/// List&lt;ResourceLink&gt;.
		/// </summary>
		[JsonIgnore]
		ICollection<ResourceLink> ILinks<ResourceLink>.Links
		{
			get { return Links; }
			set { Links = (List<ResourceLink>) value; }
		}

        /// <summary>
        /// Uses &amp;= so the base result can only be narrowed: the resource stays ready only if
        /// the base set it ready and it also has a nonzero DefinitionId, at least one contact or
        /// contact group, and a nonzero OwnerId. Example: DefinitionId 5, Contacts empty,
        /// ContactGroups with one item and OwnerId null gives false.
        /// </summary>
        public override void CalculateMutualAidReadiness()
        {
            base.CalculateMutualAidReadiness();

            IsMutualAidReady &= (DefinitionId.HasValue && DefinitionId != 0) && (((Contacts != null && Contacts.Any()) || (ContactGroups != null && ContactGroups.Any())) && OwnerId.HasValue && OwnerId != 0);
        }

        /// <summary>
        /// Checks the same three conditions as CalculateMutualAidReadiness and appends them after
        /// the base deficiencies; with the values from the readiness example, only "Owner" is
        /// added.
        /// </summary>
        public override IEnumerable<string> GetMutualAidDeficiencies()
        {
            var deficiencies = base.GetMutualAidDeficiencies().ToList();

            // A null id and an id of 0 both count as missing.
            if (!DefinitionId.HasValue || DefinitionId == 0) deficiencies.Add("Definition");
            if (!((Contacts != null && Contacts.Any()) || (ContactGroups != null && ContactGroups.Any()))) deficiencies.Add("Point of Contact");
            if (!OwnerId.HasValue || OwnerId == 0) deficiencies.Add("Owner");

            return deficiencies;
        }

        /// <summary>
        /// Creates a new Resource and fills it from this one, so the result has the derived type,
        /// not just the base type.
        /// </summary>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var result = new Resource();
            result.Copy(this, deep, keepIds);
            return result;
        }

        /// <summary>
        /// Throws InvalidCastException for null or non-Resource input before anything is changed.
        /// Only the foreign-key ids are copied, not the Definition, Type, Owner, Manufacturer or
        /// Model objects.
        /// </summary>
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            if (sourceModel == null || !(sourceModel is Resource))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof (Resource).Name);

            var model = (Resource) sourceModel;
            // Base fields are copied first, then the Resource scalars below.
            base.Copy(model, deep, keepIds);

            this.Alias = model.Alias;
            this.DefinitionId = model.DefinitionId;
            this.TypeId = model.TypeId;
            this.OwnerId = model.OwnerId;
            this.ManufacturerId = model.ManufacturerId;
            this.ModelId = model.ModelId;
            this.SerialNumber = model.SerialNumber;

            // Each child collection is replaced only when the source collection has items; a null
            // or empty source leaves this instance's collection as it was. Certifications are
            // cloned through their own Copy, and the other children are rebuilt as new join
            // objects.
            if (deep)
            {
                if (model.Certifications != null && model.Certifications.Count > 0)
                {
                    this.Certifications = new List<ResourceCertification>(model.Certifications.Count);
                    foreach (var child in model.Certifications)
                        this.Certifications.Add((ResourceCertification) child.Copy(deep, keepIds));
                }

                if (model.Contacts != null && model.Contacts.Count > 0)
                {
                    this.Contacts = new List<ResourceContact>(model.Contacts.Count);
                    // ParentId becomes 0 when keepIds is false, while JoinId and ContactId are
                    // always kept, so the copy still points at the same contact type and contact.
                    foreach (var join in model.Contacts)
                        this.Contacts.Add(new ResourceContact {ParentId = keepIds ? join.ParentId : 0, JoinId = join.JoinId, ContactId = join.ContactId});
                }

                if (model.ContactGroups != null && model.ContactGroups.Count > 0)
                {
                    this.ContactGroups = new List<ResourceContactGroup>(model.ContactGroups.Count);
                    foreach (var join in model.ContactGroups)
                        this.ContactGroups.Add(new ResourceContactGroup { ParentId = keepIds ? join.ParentId : 0, JoinId = join.JoinId, GroupId = join.GroupId });
                }

                if (model.Contracts != null && model.Contracts.Count > 0)
                {
                    this.Contracts = new List<ResourceContract>(model.Contracts.Count);
                    // CostPerDay is carried over along with the ids.
                    foreach (var join in model.Contracts)
                        this.Contracts.Add(new ResourceContract { ParentId = keepIds ? join.ParentId : 0, JoinId = join.JoinId, CostPerDay = join.CostPerDay });
                }

                if (model.Text != null && model.Text.Count > 0)
                {
                    this.Text = new List<ResourceText>(model.Text.Count);
                    foreach (var text in model.Text)
                        this.Text.Add(new ResourceText(){ ParentId = keepIds ? text.ParentId : 0, Type = text.Type, Text = text.Text });
                }

                if (model.CustomAttributeValues != null && model.CustomAttributeValues.Count > 0)
                {
                    this.CustomAttributeValues = new List<ResourceCustomAttributeValue>(model.CustomAttributeValues.Count);
                    // Only ParentId and JoinId are set on each new value.
                    foreach (var join in model.CustomAttributeValues)
                        this.CustomAttributeValues.Add(new ResourceCustomAttributeValue { ParentId = keepIds ? join.ParentId : 0, JoinId = join.JoinId});
                }

                if (model.Files != null && model.Files.Count > 0)
                {
                    Files = new List<ResourceFile>(model.Files.Count);
                    foreach (var join in model.Files)
                        Files.Add(new ResourceFile { ParentId = keepIds ? join.ParentId : 0, JoinId = join.JoinId });
                }

                if (model.Links != null && model.Links.Count > 0)
                {
                    Links = new List<ResourceLink>(model.Links.Count);
                    foreach (var join in model.Links)
                        Links.Add(new ResourceLink { ParentId = keepIds ? join.ParentId : 0, JoinId = join.JoinId });
                }
            }
        }
    }
}
