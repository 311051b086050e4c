/*
 * Root of every entity DTO here; implementing IExtensibleDataObject lets DataContractSerializer
 * hold unrecognized incoming members in ExtensionData and write them out again on reserialization.
 */
namespace Iris.Core.Api.V1
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public abstract class ModelBaseDto : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Constructes a <see cref="ModelBaseDto"/> object
        /// </summary>
        public ModelBaseDto()
        {

        }
    }
}
