/*
 * Organization entity that exposes its inherited Id and Name under organization-specific names and
 * implements IModelOrg by returning itself. None of these aliases are mapped to columns or
 * serialized, so Id and Name stay the only stored fields.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    [Description("Organization")]
    public class Org : ModelEntity, IModelOrg
    {
        public const int AllOrgsId = 1;

        /// <summary>
        /// Alias for Id: reading or writing OrgId reads or writes the same value.
        /// </summary>
        [IgnoreDataMember, NotMapped]
        public int OrgId
        {
            get { return this.Id;}
            set { this.Id = value;}
        }

        [IgnoreDataMember, NotMapped]
        Org IModelOrg.Org
        {
            get { return this; }
            // The setter copies only Id and Name from the given organization into this instance
            // instead of replacing the reference, so a null value throws NullReferenceException.
            set { this.Id = value.Id; this.Name = value.Name; }
        }

        [IgnoreDataMember, NotMapped]
        public string OrgName
        {
            get { return this.Name; }
        }

        /// <summary>
        /// Builds an empty Org and fills it from this one through the inherited Copy overload,
        /// passing deep and keepIds through.
        /// </summary>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var org = new Org();
            org.Copy(this, deep, keepIds);
            return org;
        }
    }
}
