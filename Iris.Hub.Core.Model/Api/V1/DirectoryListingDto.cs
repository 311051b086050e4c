/*
 * Flattens a stored Instance into the public directory entry sent over the V1 API. It copies only
 * the identity, version, contact and organization location fields, so postal code, population, IP
 * address, counters and metrics stay in the model. Each member has a DataMember order from 1 to 9,
 * which fixes the element sequence in serialized output.
 */
using System;
using System.Runtime.Serialization;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Utility;

namespace Iris.Hub.Core.Api.V1
{
    [DataContract(Name = "DirectoryListing", Namespace = "http://www.datacontracts.example/Iris.Hub.Core.Api.V1")]
    public class DirectoryListingDto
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
        /// The parameterless constructor lets a serializer create an empty listing before it fills
        /// the members.
        /// </summary>
        public DirectoryListingDto()
        {
        }

        public DirectoryListingDto(Instance model)
        {
            // A null model gives a listing with every field null instead of throwing.
            if (model == null) return;

            InstanceId = model.InstanceId;
            InstanceName = model.Name;
            Version = model.Version;
            ContactName = model.ContactName;
            ContactEmail = model.ContactEmail;
            ContactPhone = model.ContactPhone;
            OrganizationName = model.OrganizationName;
            OrganizationCity = model.OrganizationCity;
            OrganizationStateOrProvince = model.OrganizationStateOrProvince;
        }
    }
}
