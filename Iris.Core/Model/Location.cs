/*
 * Holds the address, region, coordinate and national grid details of a location, with validation
 * and display hints on each field. Three computed flags report whether enough address or
 * latitude/longitude data is present, and LocationService reacts when the combined flag changes.
 * The copy methods duplicate a location by creating an empty instance and filling it from the
 * source, inherited fields first.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    /// <summary>
    /// Represents a specific location for help and or support.
    /// </summary>
    [DataContract]
    public class Location : ModelOrgEntity
    {
        [DataMember]
        [DataType(DataType.MultilineText)]
        [StringLength(500)]
        [ViewOptions(Tooltip = "Enter a Description for this Location.  This information can be very important during an incident.  For instance, you could enter several different locations for an incident such as SANDY-FEMA-NORTH, SANDY-FEMA-SOUTH etc. and asign resources or personnel to those locations.")]
        public string Description { get; set; }

        [DataMember]
        [StringLength(255)]
        [ViewOptions(Tooltip = "Enter a Street Address for this Location")]
        public string Address { get; set; }

        [DataMember]
        [StringLength(50)]
        [ViewOptions(Tooltip = "Enter the name of the City for this Location")]
        public string City { get; set; }

        [DataMember] 
        [StringLength(50)]
        [ViewOptions(Tooltip = "Enter the name of the County for this Location")]
        public string County { get; set; }

        [DataMember]
        [StringLength(20)]
        [Display(Name = "State/Province")]
        [ViewOptions(Tooltip = "Enter the name of the State/Province for this Location")]
        public string StateOrProvince { get; set; }

        /// <summary>
        /// Accepts a five-digit code, a nine-digit form such as 12345-1234, or a Canadian
        /// letter-digit pattern such as A1B 3C4. StringLength 10 fits the longest of these.
        /// </summary>
        [DataMember]
        [RegularExpression(@"^(\d{5}(-\d{4})?)|([A-Za-z]\d[A-Za-z] \d[A-Za-z]\d)$",
            ErrorMessage = "Invalid postal code")]
        [DataType(DataType.PostalCode)]
        [StringLength(10)]
        [Display(Name = "Postal Code")]
        [ViewOptions(Tooltip = "Enter Postal Code with format: '12345' or '12345-1234' or 'A1B 3C4' (Canada)")]
        public string PostalCode { get; set; }

        /// <summary>
        /// FEMA Response Region
        /// </summary>
        [DataMember]
        [StringLength(50)]
        [Display(Name = "Response Region")]
        [ViewOptions(Tooltip = "Enter the FEMA Response Region for this Location.  The current listing is available visit FEMA's website at:  http://www.fema.gov/regional-operations")]
        public string ResponseRegion { get; set; }

        /// <summary>
        /// Global Latitude (North, South)
        /// </summary>
        [DataMember]
        [ViewOptions(Tooltip = "Enter the Latitude for this Location.  NOTE:  Although this is information is optional, the LON/LAT are necessary for KML exports to function properly elsewhere in the system in order to display assets such as personnel and/or resource data on the map.")]
        public double? Latitude { get; set; }

        /// <summary>
        /// Global Longitude (East, West)
        /// </summary>
        [DataMember]
        [ViewOptions(Tooltip = "Enter the Longitude for this Location.  NOTE:  Although this is information is optional, the LON/LAT are necessary for KML exports to function properly elsewhere in the system in order to display assets such as personnel and/or resource data on the map.")]
        public double? Longitude { get; set; }

        [DataMember]
        [RegularExpression(@"^([1-9]|[1-5][0-9]|60)[C-HJ-NP-Xc-hj-np-x][A-HJ-NP-Xa-hj-np-x]{2}([0-9]{2}){0,10}$",
            ErrorMessage = "Improperly formmated USNG coodinate")]
        [Display(Name = "U.S. National Grid (USNG)")]
        [ViewOptions(Tooltip = "Enter U.S. National Grid number")]
        [StringLength(30)]
        public string NationalGrid { get; set; }

        [NotMapped, JsonIgnore]
        [Display(Name = "Has Latitude/Longitude")]
        public bool HasLatLong
        {
            // True only when both values are set; a latitude alone counts as missing.
            get { return (Latitude.HasValue && Longitude.HasValue); }
        }

        [NotMapped, JsonIgnore]
        [Display(Name = "Has Address")]
        public bool HasAddress
        {
            // Either street address, city and state/province together, or a postal code alone, is
            // enough. For example, Address and City with no state and no postal code give false.
            get { return (!string.IsNullOrEmpty(Address) && !string.IsNullOrEmpty(City) && !string.IsNullOrEmpty(StateOrProvince))
                || !string.IsNullOrEmpty(PostalCode); }
        }

        [NotMapped, JsonIgnore]
        [Display(Name = "Has Coordinates")]
        public bool HasCoordinates
        {
            // LocationService uses this combined flag to decide whether related resources need
            // their mutual aid readiness recalculated.
            get { return (HasAddress || HasLatLong); }
        }

        /// <summary>
        /// Creates an empty Location and fills it through the overload below, so both copy paths
        /// share one field list.
        /// </summary>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var copy = new Location();
            copy.Copy(this, deep, keepIds);

            return copy;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // Rejects null or any other entity type with InvalidCastException before the cast.
            if (sourceModel == null || !(sourceModel is Location))
                throw new System.InvalidCastException("Model was expected to be non-null and of type: " + typeof(Location).Name);

            var src = (Location)sourceModel;

            // Inherited fields are copied first, then the location's own. The computed flags need
            // no copying because they derive from these values.
            base.Copy(src, deep, keepIds);

            Description = src.Description;
            Address = src.Address;
            City = src.City;
            County = src.County;
            StateOrProvince = src.StateOrProvince;
            PostalCode = src.PostalCode;
            ResponseRegion = src.ResponseRegion;
            Latitude = src.Latitude;
            Longitude = src.Longitude;
            NationalGrid = src.NationalGrid;
        }
    }
}
