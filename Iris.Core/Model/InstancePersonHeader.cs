/*
 * A person-specific asset header, built from an Instance and a Person through the base
 * constructor.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    #region InstancePersonHeader

    [Description("Person")]
    [DataContract]
    public class InstancePersonHeader : InstanceAssetHeader
    {
        /// <summary>
        /// Overridden only to show "Person" rather than "Asset" as the display label; the value is
        /// stored the same way.
        /// </summary>
        [Display(Name = "Person")]
        public override string AssetName { get; set; }
        
        public InstancePersonHeader() { }
        public InstancePersonHeader(Instance instance, Person person) : base(instance, person) 
        { 
        }
    }
    #endregion InstancePersonHeader
}
