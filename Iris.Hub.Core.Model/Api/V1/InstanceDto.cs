using System.Runtime.Serialization;

using Iris.Hub.Core.Model;

namespace Iris.Hub.Core.Api.V1
{
    /// <summary>
    /// Container for serializing/deserializing product installations through the API.
    /// </summary>
    [DataContract(Namespace = Namespaces.Api, Name = "Instance")]
    public class InstanceDto
    {
        /// <summary>
        /// Quasi-unique UUID identifier for an installation
        /// </summary>
        [DataMember(Order = 1)]
        public string InstanceId { get; set; }

        /// <summary>
        /// The name given to the installation by the organization/partner
        /// </summary>
        [DataMember(Order = 2)]
        public string InstanceName { get; set; }

        /// <summary>
        /// Version of IRIS, i.e. 8.5.1
        /// </summary>
        [DataMember(Order = 3)]
        public string Version { get; set; }

        /// <summary>
        /// Operating system hosting IRIS
        /// </summary>
        [DataMember(Order = 4)]
        public string OperatingSystem { get; set; }

        /// <summary>
        /// Database driving IRIS
        /// </summary>
        [DataMember(Order = 5)]
        public string Database { get; set; }

        /// <summary>
        /// Name of the installation's primary contact
        /// </summary>
        [DataMember(Order = 6)]
        public string ContactName { get; set; }

        /// <summary>
        /// Email address of the installation's primary contact
        /// </summary>
        [DataMember(Order = 7)]
        public string ContactEmail { get; set; }

        /// <summary>
        /// Phone number of the installation's primary contact
        /// </summary>
        [DataMember(Order = 8)]
        public string ContactPhone { get; set; }

        /// <summary>
        /// Name of the primary contact's organization
        /// </summary>
        [DataMember(Order = 9)]
        public string OrganizationName { get; set; }
        
        /// <summary>
        /// City where the IRIS installation is physically located
        /// </summary>
        [DataMember(Order = 10)]
        public string OrganizationCity { get; set; }
        
        /// <summary>
        /// State or province where the IRIS installation is physically located
        /// </summary>
        [DataMember(Order = 11)]
        public string OrganizationStateOrProvince { get; set; }
        
        /// <summary>
        /// Postal code where the IRIS installation is physically located
        /// </summary>
        [DataMember(Order = 12)]
        public string OrganizationPostalCode { get; set; }
        
        /// <summary>
        /// Description of whom the organization serves
        /// </summary>
        [DataMember(Order = 13)]
        public string OrganizationSupportedPopulation { get; set; }

        /// <summary>
        /// Flag whether an IRIS Instance's contact information should be returned in a directory query
        /// </summary>
        [DataMember(Order = 14)]
        public bool IsDirectoryListable { get; set; } = false;

        /// <summary>
        /// Location of this IRIS Instance's API
        /// </summary>
        [DataMember(Order = 15)]
        public string ApplicationApiUrl { get; set; }

        /// <summary>
        /// Default constructor; used for deserializing
        /// </summary>
        public InstanceDto() { }

        /// <summary>
        /// Constructor which promotes an Instance (which is used extensively in the HIM as an
        /// IRIS Installation).
        /// </summary>
        /// <param name="model">
        /// Instance whose non-mapped properties should be copied to this object
        /// </param>
        public InstanceDto(Instance model)
        {
            // With a null model the strings stay null and IsDirectoryListable keeps its false
            // initializer.
            if (model == null)
                return;

            // The members carry explicit Order values from 1 to 15. That fixes the element
            // sequence regardless of property names, so assignments here may be reordered freely
            // but Order numbers may not.
            InstanceId = model.InstanceId;
            // The model's Name appears as InstanceName in the V1 contract.
            InstanceName = model.Name;
            // Unlike the legacy contract, which names this member ProductVersion, V1 keeps the
            // model's name Version.
            Version = model.Version;
            OperatingSystem = model.OperatingSystem;
            Database = model.Database;
            ContactName = model.ContactName;
            ContactEmail = model.ContactEmail;
            ContactPhone = model.ContactPhone;
            OrganizationName = model.OrganizationName;
            OrganizationCity = model.OrganizationCity;
            OrganizationStateOrProvince = model.OrganizationStateOrProvince;
            OrganizationPostalCode = model.OrganizationPostalCode;
            OrganizationSupportedPopulation = model.OrganizationSupportedPopulation;
            // These last two members exist only in V1. Their Order values, 14 and 15, place them
            // after every legacy-era field, so inserting a member earlier would shift the element
            // sequence clients expect.
            IsDirectoryListable = model.IsDirectoryListable;
            ApplicationApiUrl = model.ApplicationApiUrl;
        }
    }
}
