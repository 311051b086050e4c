using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Miroro.Common.Core.Model
{
    /// <summary>
    /// Row that links a parent to a TJoin entity. ParentId and JoinId together form the key.
    /// </summary>
    [DataContract]
    public abstract class ModelChildJoin<TParent, TJoin> : ModelChild<TParent>, IModelChildJoin
        where TParent : ModelBase, IModelEntity
        where TJoin : ModelBase, IModelEntity
    {
        /// <summary>
        /// Sets the parent as a key
        /// </summary>
        /// <remarks>This is important for entityFramework because a join table comprised
        /// of Parent and Join as keys will only allow one parent/join relationship.  This
        /// resolves the issue and allows for a parent to have multiple</remarks>
        [Key]
        public override int ParentId { get; set; }

        [Key, Column(Order = 2), JsonIgnore]
        public virtual int JoinId { get; set; }

        /// <summary>
        /// Join entity
        /// </summary>
        [ForeignKey("JoinId"), JsonIgnore]
        public virtual TJoin Join { get; set; }

        [JsonIgnore]
        [NotMapped]
        IModelEntity IModelChildJoin.Join
        {
            get { return Join; }
            // Null also fails the type test, so this setter never clears Join.
            set
            {
                if (!(value is TJoin))
                    throw new InvalidCastException("Value must be of type: " + typeof(TJoin).Name);
                Join = (TJoin)value;
            }
        }

        public override string ToString()
        {
            var type = this.GetModelType();
            // The join name is appended only when Join is loaded and has a name.
            return base.ToString() + 
                ((Join != null && Join.Name != null) ? "; Join: '" + this.Join.Name + "'" : string.Empty);
        }
    }
}
