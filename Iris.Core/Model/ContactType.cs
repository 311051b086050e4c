/*
 * A lookup entity for contact types whose key is the numeric value of a ContactTypeValue enum, so
 * Id and Type are two views of one value. Copy creates a new instance and fills it through the
 * base source-taking Copy.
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
    [Description("Contact Type")]
    public class ContactType : ModelEntity
    {
        /// <summary>
        /// Id reads and writes through Type. Setting Id to 2 stores (ContactTypeValue)2, and
        /// reading it back gives 2. The cast accepts any int, and EnumDataType validation is what
        /// flags values with no enum member.
        /// </summary>
        [Key]
        [EnumDataType(typeof(ContactTypeValue))]
        public override int Id
        {
            get
            {
                return (int)Type;
            }
            set
            {
                Type = (ContactTypeValue)value;
            }
        }

        /// <summary>
        /// Type is neither mapped nor serialized; Id carries the value to storage and to
        /// serializers.
        /// </summary>
        [NotMapped]
        [IgnoreDataMember]
        public ContactTypeValue Type { get; set; }
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var copy = new ContactType();
            copy.Copy(this, deep, keepIds);
            return copy;
        }
    }
}
