/*
 * Adapts a person and a position definition so they also record the external instance they came
 * from. Each class has an Instance reference, with InstanceId and InstanceName read from it and
 * falling back to 0 and an empty string when it is unset. The Asset and Definition properties
 * return the object itself, so the instance-aware interfaces are satisfied without wrapping.
 * InstancePersonDefinition.GetTypes merges the definition's direct types with those reached
 * through its categories.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;
using Miroro.Common.Core.Model;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Iris.Hub.Core.Model;

namespace Iris.Core.Model
{
    #region InstancePerson

    [Description("External Person")]
    [NotMapped]
    [IgnoreModel]
    public class InstancePerson : Person, IInstanceAsset
    {
        public Instance Instance { get; set; }

        public int InstanceId
        {
            get
            {
                return Instance == null
                    ? 0
                    : Instance.Id;
            }
        }

        [Display(Name = "External Instance")]
        public string InstanceName
        {
            get
            {
                return Instance == null
                    ? string.Empty
                    : Instance.Name;
            }
        }
        /// <summary>
        /// A Person is passed as the asset, so the object is its own asset.
        /// </summary>
        public Asset Asset { get { return this; } }
    }
    #endregion InstancePerson

    #region InstancePersonDefinition

    [Description("External Position Qualification")]
    [NotMapped]
    [IgnoreModel]
    public class InstancePersonDefinition : DefinitionPosition, IInstanceAssetDefinition
    {
        public Instance Instance { get; set; }

        public int InstanceId
        {
            get
            {
                return Instance == null
                    ? 0
                    : Instance.Id;
            }
        }

        [Display(Name = "External Instance")]
        public string InstanceName
        {
            get
            {
                return Instance == null
                    ? string.Empty
                    : Instance.Name;
            }
        }

        public int AssetId { get; set; }

        /// <summary>
        /// The object is its own definition, as with Asset above.
        /// </summary>
        public Definition Definition { get { return this; } }

        /// <summary>
        /// Returns an empty list when both Types and Categories are null. Otherwise types from both
        /// sources are joined, Distinct removes repeats under DefinitionType's equality, and the
        /// result is sorted by Order.
        /// </summary>
        public IList<DefinitionType> GetTypes()
        {
            //Required, Supplemental. If "self" assigned, then will be Blank.
            IEnumerable<DefinitionType> list = Enumerable.Empty<DefinitionType>();

            //Self add types could be blank or not authorized
            if (Types != null)
            {
                list = list.Concat(Types.Select(dpt => dpt.Type));
            }

            if (Categories != null)
                //include a qualification type category if acceptable or required the requirement will pass the conditional then check if this is from category list
                list = list.Concat(Categories.SelectMany(dpc => dpc.Types.Select(dpct => dpct.Type)));

            return list.Distinct().OrderBy(dt => dt.Order).ToList();
        }
    }
    #endregion InstancePersonDefinition
}
