using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Miroro.Common.Core.Model
{
    /// <summary>
    /// Base for named entities. Name is required, at most 50 characters and under a unique index,
    /// so two rows with the same name cannot both be saved.
    /// </summary>
    [DataContract]
    public abstract class ModelEntity : ModelBase, IModelEntity
    {
        #region Properties

        /// <summary>
        /// Gets or sets the model identifier.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [Display(Name = "ID")]
        [DataMember]
        public virtual int Id { get; set; }

        /// <summary>
        /// Gets or sets the model name.
        /// </summary>
        [Required]
        [Column(Order = 2)]
        [StringLength(50)]
        [Index(IsUnique = true)]
        [DataMember]
        [ViewOptions(Tooltip = "Enter Valid Name.")]
        public virtual string Name { get; set; }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Creates a new model from this one.
        /// </summary>
        /// <returns>A new model that is based on this one.</returns>
        public abstract ModelEntity Copy(bool deep = true, bool keepIds = true);

        #endregion

        #region Copy/Clone Methods

        /// <summary>
        /// Copies the values of the specified model into this one.
        /// </summary>
        /// <param name="sourceModel">The model to copy from.</param>
        public virtual void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // A null source raises InvalidCastException, not ArgumentNullException, so callers
            // catching by exception type must expect that.
            if (sourceModel == null || sourceModel == null)
                throw new System.InvalidCastException("Model was expected to be non-null and of type: " + typeof(ModelEntity).Name);

            var sourceModelEntity = sourceModel;
            // With keepIds false the Id becomes 0, the int default, so the copy does not carry the
            // source's key.
            this.Id = ((keepIds) ? sourceModelEntity.Id : default(int));
            // Name is copied whatever keepIds says. Saving a copy next to its source clashes on
            // the unique Name index unless the name is changed first.
            this.Name = sourceModelEntity.Name;
        }

        #endregion

        #region Overrides of ModelBase

        /// <summary>
        /// Returns a <see cref="string" /> that represents the current <see cref="ModelEntity" />.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents the current <see cref="ModelEntity" />.</returns>
        public override string ToString()
        {
            var modelType = GetModelType();
            return base.ToString() + ((Name != null) ? "; Name: '" + Name + "'" : string.Empty);
        }

        #endregion
    }
}
