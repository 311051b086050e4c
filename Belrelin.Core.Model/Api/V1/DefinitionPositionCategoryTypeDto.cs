/*
 * Flattens a position category-type link into a V1 data contract that carries an order, a type
 * name and the link's criteria text. A null model leaves every member at its default.
 */
using Belrelin.Core.Model.Position;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V1
{
    [DataContract(Name = "PositionCategoryType", Namespace = "http://www.solvilin.org/Belrelin.Core.Api.V1")]
    public class DefinitionPositionCategoryTypeDto
    {
        [DataMember(Order = 0)]
        public int Order
        {
            get;
            set;
        }

        [DataMember(Order = 1)]
        public string Type { get; set; }

        [DataMember(Order = 2)]
        public string Criteria { get; set; }

        public DefinitionPositionCategoryTypeDto() { }

        public DefinitionPositionCategoryTypeDto(DefinitionPositionCategoryType model)
        {
            // Returning early leaves Order at 0 and Type and Criteria null.
            if (model == null)
                return;

            // Order and Type both come from the linked type, not from the link, so links to the
            // same type report the same order.
            Order = model.Type.Order;
            Type = model.Type.Name;
            Criteria = model.Criteria;
        }
    }
}
