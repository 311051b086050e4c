/*
 * Carries an Instance's identity, version, contact and organization details over the versioned API
 * contract as flat strings. The parameterless constructor is what the serializer uses, filling
 * members in their Order sequence. The model constructor copies each field one-to-one. It derives
 * directly from ModelBaseDto, so it has no inherited Id or Name members, and its own members start
 * at Order 1.
 */
namespace Iris.Core.Api.V1
{
    using System.Runtime.Serialization;
    using Iris.Hub.Core.Model;

    [DataContract(Name = "Instance", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class InstanceDto : ModelBaseDto
    {
        [DataMember(Order = 1)]
        public string InstanceId { get; set; }

        [DataMember(Order = 2)]
        public string InstanceName { get; set; }

        [DataMember(Order = 3)]
        public string Version { get; set; }

        [DataMember(Order = 4)]
        public string ContactName { get; set; }

        [DataMember(Order = 5)]
        public string ContactEmail { get; set; }

        [DataMember(Order = 6)]
        public string ContactPhone { get; set; }

        [DataMember(Order = 7)]
        public string OrganizationName { get; set; }

        [DataMember(Order = 8)]
        public string OrganizationCity { get; set; }

        [DataMember(Order = 9)]
        public string OrganizationStateOrProvince { get; set; }

        /// <summary>
        /// Constructes a <see cref="InstanceDto"/> object
        /// </summary>
        public InstanceDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="InstanceDto"/> object from an <see cref="Instance"/>
        /// </summary>
        public InstanceDto(Instance model)
        {
            // A null model leaves every member null, the same result as the parameterless
            // constructor.
            if (model == null) return;

            this.InstanceId = model.InstanceId;
            // The model's Name is published under the contract member InstanceName, so clients see
            // no plain Name member here.
            this.InstanceName = model.Name;
            this.Version = model.Version;
            this.ContactName = model.ContactName;
            this.ContactEmail = model.ContactEmail;
            this.ContactPhone = model.ContactPhone;
            this.OrganizationName = model.OrganizationName;
            this.OrganizationCity = model.OrganizationCity;
            this.OrganizationStateOrProvince = model.OrganizationStateOrProvince;
        }
    }
}
