/*
 * Exposes a location's description, postal address, response region and coordinates on the API, on
 * top of the Id, Name, OrgId and OrgName members inherited from ModelOrgEntityDto. The model
 * constructor lets the base constructors copy the inherited members first, then copies the
 * remaining fields one-to-one. Display attributes only supply labels for UI rendering and do not
 * change serialized member names.
 */
namespace Iris.Core.Api.V1
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Iris.Core.Model;

    [DataContract(Name = "Location", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class LocationDto : ModelOrgEntityDto
    {
        /// <summary>
        /// Order starts at 4 because the base classes already use 0 through 3 for Id, Name, OrgId
        /// and OrgName.
        /// </summary>
        [DataMember(Order = 4)]
        public string Description { get; set; }

        [DataMember(Order = 5)]
        public string Address { get; set; }

        [DataMember(Order = 6)]
        public string City { get; set; }

        [DataMember(Order = 7)]
        public string County { get; set; }

        [DataMember(Order = 8)]
        [Display(Name = "State/Province")]
        public string StateOrProvince { get; set; }

        [DataMember(Order = 9)]
        [Display(Name = "Postal Code")]
        public string PostalCode { get; set; }

        [DataMember(Order = 10)]
        [Display(Name = "Response Region")]
        public string ResponseRegion { get; set; }
        
        /// <summary>
        /// Latitude and Longitude stay nullable, so a location without coordinates carries null
        /// rather than 0, which would be a real position.
        /// </summary>
        [DataMember(Order = 11)]
        public double? Latitude { get; set; }

        [DataMember(Order = 12)]
        public double? Longitude { get; set; }

        [DataMember(Order = 13)]
        public string NationalGrid { get; set; }

        /// <summary>
        /// Constructes a <see cref="LocationDto"/> object
        /// </summary>
        public LocationDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="Location"/> object
        /// </summary>
        public LocationDto(Location model) : base(model)
        {
            // The base constructors return early on null too, so a null model leaves every
            // inherited and local member at its default.
            if (model == null) return;

            this.Description = model.Description;
            this.Address = model.Address;
            this.City = model.City;
            this.County = model.County;
            this.StateOrProvince = model.StateOrProvince;
            this.PostalCode = model.PostalCode;
            this.ResponseRegion = model.ResponseRegion;
            this.Latitude = model.Latitude;
            this.Longitude = model.Longitude;
            this.NationalGrid = model.NationalGrid;
        }
    }
}
