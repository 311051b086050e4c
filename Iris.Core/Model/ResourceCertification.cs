/*
 * Links a resource to a certification, with an optional certificate number and expiry date and its
 * own attached files. The inherited ParentId is stored in the ResourceId column and exposed again
 * as ResourceId and Resource, while Name is a fixed placeholder. Copy runs the base copy, then
 * copies the certification id, number and expiry date, and on a deep copy rebuilds the files list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    [DataContract]
    [Description("Resource Certification")]
    public class ResourceCertification : ModelChildEntity<Resource>, IFiles<ResourceCertificationFile>
    {
        /// <summary>
        /// The inherited parent key is stored under the column name ResourceId.
        /// </summary>
        [Column("ResourceId", Order = 2)]
        public override int ParentId { get; set; }

		/// <summary>
		/// Unmapped alias of ParentId, so reading or writing ResourceId reads or writes the same
		/// value.
		/// </summary>
		[NotMapped]
		[Display(Name = "Resource")]
		[DataMember]
		public int ResourceId { get { return ParentId; } set { ParentId = value; } }

		[NotMapped]
		[JsonIgnore]
		public Resource Resource { get { return Parent; } set { Parent = value; } }

		[NotMapped]
		[Display(Name = "Resource")]
		public string ResourceName { get { return (Parent == null) ? string.Empty : Parent.Name; } }

		/// <summary>
		/// Always the fixed text "N/A", and left out of data-contract serialization.
		/// </summary>
		[NotMapped]
		[IgnoreDataMember]
		public override string Name { get { return "N/A"; } }

		[Required]
		[Display(Name = "Certification")]
		[ViewOptions(Tooltip = "Please select a Certification from the dropdown list or create a new one.")]
		[DataMember]
		public int CertificationId { get; set; }		
        
        [ForeignKey("CertificationId")]
        [JsonIgnore]
        public virtual Certification Certification { get; set; }
		
        [NotMapped]
        [Display(Name="Certification")]
        public string CertificationName { get { return (Certification == null) ? string.Empty : Certification.Name; } }

		[StringLength(50)]
		[ViewOptions(Tooltip = "Enter the Resource Certification Number")]
		[DataMember]
        public string Number { get; set; }

		/// <summary>
		/// Optional; shown and edited in MM/dd/yyyy format.
		/// </summary>
		[DataType(DataType.Date)]
		[DisplayFormat(DataFormatString = "{0:MM/dd/yyyy}", ApplyFormatInEditMode = true)]
		[ViewOptions(Tooltip = "Enter the Resource Certification Expiration Date")]
		[DataMember]
		public DateTime? Expires { get; set; }

		[IgnoreDataMember]
        public virtual IList<ResourceCertificationFile> Files { get; set; }
		/// <summary>
		/// Because the setter casts, a collection assigned through IFiles must be a
		/// List&lt;ResourceCertificationFile&gt;.
		/// </summary>
		[IgnoreDataMember]
		ICollection<ResourceCertificationFile> IFiles<ResourceCertificationFile>.Files
		{
			get { return Files; }
			set { Files = (List<ResourceCertificationFile>)value; }
		}

		public override ModelChildEntity<Resource> Copy(bool deep = true, bool keepIds = true)
        {
            var result = new ResourceCertification();
            result.Copy(this, deep, keepIds);
            return result;
        }
        
        public override void Copy(ModelChildEntity<Resource> sourceModel, bool deep = true, bool keepIds = true)
        {
            // Rejects null or any other child type with InvalidCastException.
            if (sourceModel == null || !(sourceModel is ResourceCertification))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof (ResourceCertification).Name);

            var model = (ResourceCertification) sourceModel;
            base.Copy(model, deep, keepIds);

            this.CertificationId = model.CertificationId;
            this.Number = model.Number;
            this.Expires = model.Expires;

			// Files are replaced only on a deep copy from a source with at least one file; each
			// new file join keeps JoinId and has its ParentId set to 0 unless keepIds is true.
			if(deep && model.Files != null && model.Files.Count > 0)
			{
				Files = new List<ResourceCertificationFile>(model.Files.Count);
				foreach(var join in model.Files)
					Files.Add(new ResourceCertificationFile {ParentId = keepIds ? join.ParentId : 0, JoinId = join.JoinId});
			}
        }
    }
}
