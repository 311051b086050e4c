/*
 * Abstract base for an entity owned by a parent, identified by Id and carrying a Name that must be
 * unique within its parent. Derived classes implement the parameterless Copy, which builds a new
 * instance and fills it through Copy(source). ToString adds the name to the base text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Miroro.Common.Core.Model
{
    [DataContract]
    public abstract class ModelChildEntity<TParent> : ModelChild<TParent>, IModelChildEntity
        where TParent : ModelBase, IModelEntity
    {

        #region Public Methods

        /// <summary>
        /// Copies the model
        /// </summary>
        /// <param name="deep">whether to deep copy</param>
        /// <param name="keepIds">whether to keep the ids</param>
        /// <returns>model</returns>
        public abstract ModelChildEntity<TParent> Copy(bool deep = true, bool keepIds = true);
        #endregion

        #region Model Properties

        [Key, Column(Order = 1)]
        [Display(Name = "ID")]
        [DataMember]
        public virtual int Id { get; set; }

        [Required, Column(Order = 2)]
        [Index("IX_ParentId_Name", 1, IsUnique = true)]
        public override int ParentId { get; set; }

        [Required, Column(Order = 3)]
        [Index]
        [Index("IX_ParentId_Name", 2, IsUnique = true)]
        [StringLength(50)]
        [DataMember]
        [ViewOptions(Tooltip = "Enter Valid Name.")]
        public virtual string Name { get; set; }

        #endregion

        #region ICopiable<ModelChildEntity>

        public virtual void Copy(ModelChildEntity<TParent> sourceModel, 
            bool deep = true, bool keepIds = true)
        {
            if (sourceModel == null || sourceModel == null)
                throw new InvalidCastException("Model was expected to be non-null and of type: " 
                    + typeof(ModelChildEntity<TParent>).Name);

            var model = sourceModel;
            // When keepIds is false, Id and ParentId become 0, so the copy is a new record that is
            // not attached to a parent. The deep flag is not used here, and Name is always copied.
            Id = keepIds ? model.Id : 0;
            ParentId = keepIds ? model.ParentId : 0;
            Name = model.Name;
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            var type = this.GetModelType();
            // Adds "; Name: '…'" only when Name is not null.
            return base.ToString() + ((Name != null) ? "; Name: '" + this.Name + "'" : string.Empty);
        }
        #endregion
    }
}
