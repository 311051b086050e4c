/*
 * A lookup entity for phone types whose key is the numeric value of a PhoneTypeValue enum, so Id
 * and Type hold one shared value. Copy creates a new instance and fills it through the base
 * source-taking Copy.
 */
using Miroro.Common.Core;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Iris.Core.Model
{
    [Description("Phone Type")]
    public class PhoneType : ModelEntity
    {
        /// <summary>
        /// Id reads and writes through Type. Setting Id to 2 stores (PhoneTypeValue)2, and reading
        /// it back gives 2. EnumDataType validation flags ints with no enum member, which the cast
        /// itself allows.
        /// </summary>
        [Key]
        [EnumDataType(typeof(PhoneTypeValue))]
        public override int Id
        {
            get
            {
                return (int)Type;
            }
            set
            {
                Type = (PhoneTypeValue)value;
            }
        }

        /// <summary>
        /// Type is neither mapped nor serialized, and Id alone carries the value. The import
        /// fallback compares against it through TypeId.
        /// </summary>
        [NotMapped]
        [IgnoreDataMember]
        public PhoneTypeValue Type { get; set; }
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var copy = new PhoneType();
            copy.Copy(this, deep, keepIds);
            return copy;
        }
    }
}
