/*
 * Pairs a certification with the resource's own certificate number and expiry date for the API.
 */
namespace Iris.Core.Api.V1
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Iris.Core.Model;

    [DataContract(Name = "ResourceCertification", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class ResourceCertificationDto : ModelBaseDto
    {
        [DataMember(Order = 0)]
        public CertificationDto Certification { get; set; }

        [DataMember(Order = 1)]
        public string Number { get; set; }

        /// <summary>
        /// The display format renders the date as two-digit month, two-digit day and four-digit
        /// year separated by slashes; a null date renders nothing.
        /// </summary>
        [DataMember(Order = 2)]
        [DisplayFormat(DataFormatString = "{0:MM/dd/yyyy}")]
        public DateTime? Expires { get; set; }

        /// <summary>
        /// Constructes a <see cref="ResourceCertificationDto"/> object
        /// </summary>
        public ResourceCertificationDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="ResourceCertification"/> object
        /// </summary>
        public ResourceCertificationDto(ResourceCertification model)
        {
            if (model == null) return;

            // The certification is wrapped without a null check, so whenever model is not null,
            // Certification is a CertificationDto object even if model.Certification is null.
            this.Certification = new CertificationDto(model.Certification);
            this.Number = model.Number;
            this.Expires = model.Expires;
        }
    }
}
