/*
 * Publishes a piece of resource text under the name of its type, copying both strings from the
 * model.
 */
namespace Iris.Core.Api.V1
{
    using System.Runtime.Serialization;
    using Iris.Core.Model;

    [DataContract(Name = "Text", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class ResourceTextDto : ModelBaseDto
    {
        [DataMember(Order = 0)]
        public string Type { get; set; }

        [DataMember(Order = 1)]
        public string Text { get; set; }

        /// <summary>
        /// Constructes a <see cref="ResourceTextDto"/> object
        /// </summary>
        public ResourceTextDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="ResourceText"/> object
        /// </summary>
        public ResourceTextDto(ResourceText model)
        {
            if (model == null) return;

            // Type receives the model's TypeName string; a null model leaves both members null.
            this.Type = model.TypeName;
            this.Text = model.Text;
        }
    }
}
