using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Iris.Core.Model
{
    /// <summary>
    /// The entity for a contract.
    /// </summary>
    [DataContract]
    public class Contract : ModelOrgEntity, IFiles<ContractFile>, ILinks<ContractLink>
    {
        /// <summary>
        /// Gets or sets the description of the contract.
        /// </summary>
        /// <value>The description of the contract.</value>
        [StringLength(500)]
        [DataType(DataType.MultilineText)]
        [DataMember]
        [ViewOptions(Tooltip = "Enter a Description for the selected Contract.")]
        public string Description { get; set; }

        /// <summary>
        /// Gets the collection of files on this entity.
        /// </summary>
        [IgnoreDataMember]
        public virtual ICollection<ContractFile> Files { get; set; }
        /// <summary>
        /// Gets the collection of links on this entity.
        /// </summary>
        [IgnoreDataMember]
        public virtual ICollection<ContractLink> Links { get; set; }

        /// <summary>
        /// Returns a copy of the contract.
        /// </summary>
        /// <param name="deep"><b>True</b> to include any child entities; otherwise, <b>false</b>.</param>
        /// <param name="keepIds"><b>True</b> to retain the original ids of the entity; otherwise, <b>false</b>.</param>
        /// <returns>A copy of the current contract.</returns>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            // Builds a fresh contract and fills it through Copy(ModelEntity, ...), so both copy
            // paths follow the same rules.
            var model = new Contract();
            model.Copy(this, deep: deep, keepIds: keepIds);
            return (ModelEntity)model;
        }

        /// <summary>
        /// Copies the specified model to this model.
        /// </summary>
        /// <param name="sourceModel">The model to copy.</param>
        /// <param name="deep"><b>True</b> to include any child entities; otherwise <b>false</b>.</param>
        /// <param name="keepIds"><b>True</b> to retain the original ids of the entity; otherwise, <b>false<b>.</param>
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // The "as" cast yields null for a wrong type, so a null source and a non-contract
            // source both throw InvalidCastException below.
            var model = sourceModel as Contract;
            if (sourceModel == null || model == null)
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(Contract).Name);

            // The base copy runs first; only the contract's own fields and its child collections
            // are set after it.
            base.Copy(model, deep: deep, keepIds: keepIds);

            this.Description = model.Description;

            // Files and Links on this instance are replaced only on a deep copy from a source with
            // items. A shallow copy, or a null or empty source collection, leaves them as they
            // were.
            if (deep)
            {
                if (model.Files != null && model.Files.Count > 0)
                {
                    this.Files = new List<ContractFile>(model.Files.Count);
                    // Each new row copies only the two ids, not the Contract or File navigation.
                    // The file id is always kept, so the copy points at the same files. With
                    // keepIds false the contract id is 0.
                    foreach (var file in model.Files)
                        this.Files.Add(new ContractFile() { ParentId = keepIds ? file.ParentId : 0, JoinId = file.JoinId });
                }
                if (model.Links != null && model.Links.Count > 0)
                {
                    this.Links = new List<ContractLink>(model.Links.Count);
                    // Same rule as files: the link id is kept and the contract id is 0 when
                    // keepIds is false.
                    foreach (var link in model.Links)
                        this.Links.Add(new ContractLink() { ParentId = keepIds ? link.ParentId : 0, JoinId = link.JoinId });
                }
            }
        }
    }
}
