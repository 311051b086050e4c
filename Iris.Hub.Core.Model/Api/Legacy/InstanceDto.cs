using System.Runtime.Serialization;
using Iris.Hub.Core.Model;

namespace Iris.Hub.Core.Api.Legacy
{
    /// <summary>
    /// Container for serializing/deserializing product installations through the API.
    /// </summary>
    [DataContract(Namespace = Namespaces.Api, Name = "ProductInstallationDto")]
    public class InstanceDto
    {
        /// <summary>
        /// Quasi-unique UUID identifier for an installation
        /// </summary>
        [DataMember]
        public string InstanceId { get; set; }

        /// <summary>
        /// The name given to the installation by the organization/partner
        /// </summary>
        [DataMember]
        public string InstanceName { get; set; }

        /// <summary>
        /// Version of IRIS, i.e. 8.5.1
        /// </summary>
        [DataMember]
        public string ProductVersion { get; set; }

        /// <summary>
        /// Operating system hosting IRIS
        /// </summary>
        [DataMember]
        public string OperatingSystem { get; set; }

        /// <summary>
        /// Database driving IRIS
        /// </summary>
        [DataMember]
        public string Database { get; set; }

        /// <summary>
        /// Name of the installation's primary contact
        /// </summary>
        [DataMember]
        public string ContactName { get; set; }

        /// <summary>
        /// Email address of the installation's primary contact
        /// </summary>
        [DataMember]
        public string ContactEmail { get; set; }

        /// <summary>
        /// Phone number of the installation's primary contact
        /// </summary>
        [DataMember]
        public string ContactPhone { get; set; }

        /// <summary>
        /// Name of the primary contact's organization
        /// </summary>
        [DataMember]
        public string OrganizationName { get; set; }
        
        /// <summary>
        /// City where the IRIS installation is physically located
        /// </summary>
        [DataMember]
        public string OrganizationCity { get; set; }
        
        /// <summary>
        /// State or province where the IRIS installation is physically located
        /// </summary>
        [DataMember]
        public string OrganizationStateOrProvince { get; set; }
        
        /// <summary>
        /// Postal code where the IRIS installation is physically located
        /// </summary>
        [DataMember]
        public string OrganizationPostalCode { get; set; }
        
        /// <summary>
        /// Description of whom the organization serves
        /// </summary>
        [DataMember]
        public string OrganizationSupportedPopulation { get; set; }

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
            // A null model leaves every property null, matching the default constructor.
            if (model == null)
                return;

            // Several members are renamed on the way out (Name becomes InstanceName, Version
            // becomes ProductVersion). Without explicit DataMember names, the property names are
            // the element names on the wire.
            InstanceId = model.InstanceId;
            // Renaming any property here changes the serialized element name that legacy clients
            // read.
            InstanceName = model.Name;
            // ProductVersion holds model.Version; the V1 contract calls this same value Version.
            ProductVersion = model.Version;
            OperatingSystem = model.OperatingSystem;
            Database = model.Database;
            ContactName = model.ContactName;
            ContactEmail = model.ContactEmail;
            ContactPhone = model.ContactPhone;
            OrganizationName = model.OrganizationName;
            OrganizationCity = model.OrganizationCity;
            OrganizationStateOrProvince = model.OrganizationStateOrProvince;
            OrganizationPostalCode = model.OrganizationPostalCode;
            // IsDirectoryListable and ApplicationApiUrl are not copied here, so legacy payloads
            // never carry them. These members have no Order, so the serializer emits them
            // alphabetically.
            OrganizationSupportedPopulation = model.OrganizationSupportedPopulation;
        }
    }
}
