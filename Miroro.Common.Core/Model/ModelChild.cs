using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Miroro.Common.Core.Model
{
    /// <summary>
    /// Base for models owned by a parent entity. ParentId and Parent are left out of JSON, so a
    /// serialized child carries no link back to its parent.
    /// </summary>
    [DataContract]
    public abstract class ModelChild<TParent> : ModelBase, IModelChild
        where TParent : ModelBase, IModelEntity
    {
        #region Properties 

        /// <summary>
        /// Gets or sets the 'parent' identifier.
        /// </summary>
        [Column(Order = 1)]
        [JsonIgnore]
        public virtual int ParentId { get; set; }

        /// <summary>
        /// Gets or sets the model's 'parent'.
        /// </summary>
        [ForeignKey("ParentId")]
        [JsonIgnore]
        public virtual TParent Parent { get; set; }

        [NotMapped]
        [JsonIgnore]
        IModelEntity IModelChild.Parent
        {
            get { return Parent; }
            set
            {
                // The "is" test is false for null, so this setter also rejects null: a parent
                // cannot be cleared through IModelChild, only through Parent directly.
                if (!(value is TParent)) throw new System.InvalidCastException("Value must be of type: " + typeof(TParent).Name);
                Parent = (TParent)value;
            }
        }

        #endregion

        #region Overrides of ModelBase

        /// <summary>
        /// Returns a <see cref="string" /> that represents the current <see cref="ModelChild{TParent}" />.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents the current <see cref="ModelChild{TParent}" />.</returns>
        public override string ToString()
        {
            var modelType = GetModelType();
            // The parent part is added only when both the parent and its name are present.
            return base.ToString() +
                ((Parent != null && Parent.Name != null) ? "; Parent: '" + Parent.Name + "'" : string.Empty);
        }

        #endregion
    }
}
