using Iris.Core.Model;
using Miroro.Common.Core.Model;
using System.Runtime.Serialization;

namespace Iris.Core.Api.V1
{
    /// <summary>Model entity details data transfer object.</summary>
    [DataContract(Name = "CustomAttributeValue", Namespace = Namespaces.Api)]
    public class CustomAttributeValueDto : ModelEntityDto
    {
        /// <summary>Gets or sets the value.</summary>
        /// <value>The value.</value>
        [DataMember(Order = 2)]
        public string Value { get; set; }

        /// <summary>Initializes a new instance of the <see cref="CustomAttributeValueDto"/> class.</summary>
        public CustomAttributeValueDto()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="CustomAttributeValueDto"/> class.</summary>
        /// <param name="model">The model.</param>
        public CustomAttributeValueDto(CustomAttributeValue model)
            : base(model)
        {
            // With a null model, Value stays unset.
            if (model == null)
            {
                return;
            }

            // Name is replaced by the attribute's name, and the value text comes from the model's
            // own Name.
            Name = model.CustomAttributeName;
            Value = model.Name;
        }
    }
}
