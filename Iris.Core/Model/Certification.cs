/*
 * Certification is an organization-owned entity with a description and two child-join collections,
 * one for files and one for links. Copy() creates an empty Certification and fills it through
 * Copy(source, deep, keepIds). That overload runs the base copies first, which set OrgId and the
 * base fields, then copies Description. When deep is true, it rebuilds Files and Links as new join
 * objects that carry only ids. Both collections are marked IgnoreDataMember, so data contract
 * serialization leaves them out.
 */
using Iris.Core.Infrastructure;

using Miroro.Common.Core.Model;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Newtonsoft.Json;


namespace Iris.Core.Model
{
    [DataContract]
    public class Certification : ModelOrgEntity, IFiles<CertificationFile>, ILinks<CertificationLink>
    {
        /// <summary>
        /// Description of Certification
        /// </summary>
        [DataMember, DataType(DataType.MultilineText), StringLength(500)]        
        [ViewOptions(Tooltip = "Enter Certification Description.  Example:  Identify Professional/Technical Certification Description such as Personnel Certification (Incident Management), Equipment Certification (12 Ton Crane Certification")]
        public string Description { get; set; }


        /// <summary>
        /// Files Associated with the Certification.  Virtual to Support Proxy/Lazy Loading.
        /// </summary>                        
        [IgnoreDataMember]        
        [ViewOptions(Tooltip = "Certification Files.  Allows for the File Upload of Professional/Technical Certification Documentation.")]
        public virtual ICollection<CertificationFile> Files { get; set; }


        /// <summary>
        /// Virtual like Files, and likewise kept out of the data contract.
        /// </summary>
        [IgnoreDataMember]       
        public virtual ICollection<CertificationLink> Links { get; set; }


        /// <summary>
        /// Builds a fresh instance and fills it with the Copy overload, so both copy paths share
        /// one implementation.
        /// </summary>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {                        
            var copy = new Certification();

            copy.Copy(this, deep, keepIds);

            return copy; 
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // Null or non-Certification sources are rejected before any field of this instance is
            // assigned.
            if (sourceModel == null || !(sourceModel is Certification))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(Certification).Name);            

            //copy the base model
            var model = (Certification)sourceModel;
            // The base chain runs before the Certification fields are set, so org and base fields
            // are in place first.
            base.Copy(model, deep, keepIds);

            //copy certification properties
            Description = model.Description;

            //COPY CHILDS
            if (deep)
            {
                //COPY CHILD FILE JOINS
                if (model.Files != null && model.Files.Count > 0)
                {
                    // Files is replaced only when the source has at least one file. If the source
                    // has none, this instance keeps whatever collection it already held.
                    Files = new List<CertificationFile>(model.Files.Count);
                    // Each copy is a new join object with only ids set and no Parent or Join
                    // navigation. For example, a file with ParentId 7 and JoinId 12 becomes
                    // ParentId 0 and JoinId 12 when keepIds is false.
                    foreach (var file in model.Files)
                        Files.Add(new CertificationFile() { ParentId = keepIds ? file.ParentId : 0, JoinId = file.JoinId });
                }

                //COPY CHILD LINK JOINS
                if (model.Links != null && model.Links.Count > 0)
                {
                    // Links follows the same rule as Files and is left untouched when the source
                    // has no links.
                    Links = new List<CertificationLink>(model.Links.Count);
                    // JoinId is always kept, while ParentId is zeroed unless keepIds is true.
                    foreach (var link in model.Links)
                        Links.Add(new CertificationLink() { ParentId = keepIds ? link.ParentId : 0, JoinId = link.JoinId });
                }
            }
        }
    }
}
