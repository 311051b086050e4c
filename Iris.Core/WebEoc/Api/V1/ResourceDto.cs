/*
 * Flattens a resource and its related records into one serialized row of 58 ordered members. The
 * constructor first lets ModelOrgEntityDto read the arguments. Then, only for a Resource model, it
 * copies the alias and status, the definition details, the owner, both locations, the manufacturer
 * and model, the mutual aid values and six kinds of free text. Where the constructor tests a
 * related object for null, a missing one leaves just its own members null. The first five members
 * wrap inherited properties instead of holding values of their own.
 */
using Iris.Core.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Iris.Core.WebEoc.Api.V1
{
    /// <summary>
    /// As with the other DTOs here, the contract is named "data". Each DataMember Order fixes that
    /// member's position in the output for serializers that honor data contracts.
    /// </summary>
    [DataContract(Name = "data")]
    public class ResourceDto : ModelOrgEntityDto
    {
        #region DataMembers

        /// <summary>
        /// Orders 0 to 4 read and write the inherited IsDeleted, InstanceId, InstanceName, Org and
        /// Name, so deserializing into them sets the base properties.
        /// </summary>
        [DataMember(Order = 0)]
        public bool Resource_IsDeleted { get { return IsDeleted; } set { IsDeleted = value; } }

        [DataMember(Order = 1)]
        public string Resource_InstanceId { get { return InstanceId; } set { InstanceId = value; } }

        [DataMember(Order = 2)]
        public string Resource_InstanceName { get { return InstanceName; } set { InstanceName = value; } }

        [DataMember(Order = 3)]
        public string Resource_Org { get { return Org; } set { Org = value; } }

        [DataMember(Order = 4)]
        public string Resource_Name { get { return Name; } set { Name = value; } }

        [DataMember(Order = 5)]
        public string Resource_Alias { get; set; }

        [DataMember(Order = 6)]
        public string Resource_Status { get; set; }

        [DataMember(Order = 7)]
        public string Resource_DefinitionFemaId { get; set; }

        [DataMember(Order = 8)]
        public string Resource_DefinitionName { get; set; }

        [DataMember(Order = 9)]
        public string Resource_DefinitionTier { get; set; }

        [DataMember(Order = 10)]
        public string Resource_DefinitionStatus { get; set; }

        [DataMember(Order = 11)]
        public string Resource_DefinitionDescription { get; set; }

        [DataMember(Order = 12)]
        public string Resource_DefinitionCategory { get; set; }

        [DataMember(Order = 13)]
        public string Resource_DefinitionPrimaryCoreCapability { get; set; }

        [DataMember(Order = 14)]
        public string Resource_DefinitionSecondaryCoreCapability { get; set; }

        [DataMember(Order = 15)]
        public string Resource_DefinitionKind { get; set; }

        [DataMember(Order = 16)]
        public string Resource_DefinitionType { get; set; }

        [DataMember(Order = 17)]
        public string Resource_Owner { get; set; }

        /// <summary>
        /// Orders 18 to 28 all come from model.HomeLocation, and orders 29 to 39 repeat the same
        /// values in the same order for the present location.
        /// </summary>
        [DataMember(Order = 18)]
        public string Resource_HomeLocationName { get; set; }

        [DataMember(Order = 19)]
        public string Resource_HomeLocationDescription { get; set; }

        [DataMember(Order = 20)]
        public string Resource_HomeLocationAddress { get; set; }

        [DataMember(Order = 21)]
        public string Resource_HomeLocationCity { get; set; }

        [DataMember(Order = 22)]
        public string Resource_HomeLocationCounty { get; set; }

        [DataMember(Order = 23)]
        public string Resource_HomeLocationStateOrProvince { get; set; }

        [DataMember(Order = 24)]
        public string Resource_HomeLocationPostalCode { get; set; }

        [DataMember(Order = 25)]
        public string Resource_HomeLocationResponseRegion { get; set; }

        /// <summary>
        /// Coordinates are copied straight from the Location, with no rounding or formatting.
        /// </summary>
        [DataMember(Order = 26)]
        public double? Resource_HomeLocationLatitude { get; set; }

        [DataMember(Order = 27)]
        public double? Resource_HomeLocationLongitude { get; set; }

        [DataMember(Order = 28)]
        public string Resource_HomeLocationNationalGrid { get; set; }

        [DataMember(Order = 29)]
        public string Resource_PresentLocationName { get; set; }

        [DataMember(Order = 30)]
        public string Resource_PresentLocationDescription { get; set; }

        [DataMember(Order = 31)]
        public string Resource_PresentLocationAddress { get; set; }

        [DataMember(Order = 32)]
        public string Resource_PresentLocationCity { get; set; }

        [DataMember(Order = 33)]
        public string Resource_PresentLocationCounty { get; set; }

        [DataMember(Order = 34)]
        public string Resource_PresentLocationStateOrProvince { get; set; }

        [DataMember(Order = 35)]
        public string Resource_PresentLocationPostalCode { get; set; }

        [DataMember(Order = 36)]
        public string Resource_PresentLocationResponseRegion { get; set; }

        [DataMember(Order = 37)]
        public double? Resource_PresentLocationLatitude { get; set; }

        [DataMember(Order = 38)]
        public double? Resource_PresentLocationLongitude { get; set; }

        [DataMember(Order = 39)]
        public string Resource_PresentLocationNationalGrid { get; set; }

        /// <summary>
        /// Orders 40 to 47 hold the manufacturer and its model, and the size and weight decimals
        /// are copied without any unit conversion.
        /// </summary>
        [DataMember(Order = 40)]
        public string Resource_ManufacturerName { get; set; }

        [DataMember(Order = 41)]
        public string Resource_ManufacturerDescription { get; set; }

        [DataMember(Order = 42)]
        public string Resource_ManufacturerModelName { get; set; }

        [DataMember(Order = 43)]
        public string Resource_ManufacturerModelDescription { get; set; }

        [DataMember(Order = 44)]
        public decimal? Resource_ManufacturerModelLength { get; set; }

        [DataMember(Order = 45)]
        public decimal? Resource_ManufacturerModelWidth { get; set; }

        [DataMember(Order = 46)]
        public decimal? Resource_ManufacturerModelHeight { get; set; }

        [DataMember(Order = 47)]
        public decimal? Resource_ManufacturerModelWeight { get; set; }

        [DataMember(Order = 48)]
        public string Resource_SerialNumber { get; set; }

        [DataMember(Order = 49)]
        public int? Resource_MinimumLeadTime { get; set; }

        [DataMember(Order = 50)]
        public int? Resource_MaximumDeploymentTime { get; set; }

        /// <summary>
        /// Nullable here, and it stays null unless the constructor copied it from a Resource model.
        /// </summary>
        [DataMember(Order = 51)]
        public bool? Resource_IsMutualAidReady { get; set; }

        /// <summary>
        /// Orders 52 to 57 come from the resource's typed text entries, one member per text type.
        /// </summary>
        [DataMember(Order = 52)]
        public string Resource_Notes { get; set; }

        [DataMember(Order = 53)]
        public string Resource_Restrictions { get; set; }

        [DataMember(Order = 54)]
        public string Resource_RequestInstructions { get; set; }

        [DataMember(Order = 55)]
        public string Resource_ReleaseReturnInstructions { get; set; }

        [DataMember(Order = 56)]
        public string Resource_SustainabilityRequirements { get; set; }

        [DataMember(Order = 57)]
        public string Resource_ReimbursementInstructions { get; set; }

        #endregion
        #region Constructors

        /// <summary>
        /// Sets no member of its own.
        /// </summary>
        public ResourceDto() : base() { }

        /// <summary>
        /// The base constructor runs first with the same args, so the wrapped inherited members are
        /// set before the Resource-specific copy. A null args, a null model or a non-Resource model
        /// leaves every member declared here at its default.
        /// </summary>
        public ResourceDto(ModelDtoArgs args)
            : base(args)
        {
            if (args != null && args.Model != null && args.Model is Resource)
            {
                var model = (Resource)args.Model;

                // Alias and status are copied whether or not any related object is loaded.
                Resource_Alias = model.Alias;
                Resource_Status = model.StatusName;

                // All definition members, the type included, are set only inside this block. A
                // resource with a Type but no Definition therefore still gets a null
                // Resource_DefinitionType.
                if (model.Definition != null)
                {
                    Resource_DefinitionFemaId = model.Definition.FemaId;
                    Resource_DefinitionName = model.Definition.Name;
                    Resource_DefinitionTier = model.Definition.Tier.ToString();
                    Resource_DefinitionStatus = model.Status.Name;
                    Resource_DefinitionDescription = model.Definition.Description;
                    Resource_DefinitionCategory = model.Definition.Category.Name;
                    Resource_DefinitionPrimaryCoreCapability = model.Definition.CoreCapabilityPrimary.Name;

                    // The secondary capability is optional and stays null when absent.
                    if (model.Definition.CoreCapabilitySecondary != null)
                    {
                        Resource_DefinitionSecondaryCoreCapability = model.Definition.CoreCapabilitySecondary.Name;
                    }

                    Resource_DefinitionKind = model.Definition.Kind.Name;

                    if (model.Type != null)
                    {
                        Resource_DefinitionType = model.Type.Name;
                    }
                }

                // Without an owner, Resource_Owner stays null.
                if (model.Owner != null)
                {
                    Resource_Owner = model.Owner.Name;
                }

                // Copies all eleven home location values from one object, and with no home
                // location every one of them stays null.
                if (model.HomeLocation != null)
                {
                    Resource_HomeLocationName = model.HomeLocation.Name;
                    Resource_HomeLocationDescription = model.HomeLocation.Description;
                    Resource_HomeLocationAddress = model.HomeLocation.Address;
                    Resource_HomeLocationCity = model.HomeLocation.City;
                    Resource_HomeLocationCounty = model.HomeLocation.County;
                    Resource_HomeLocationStateOrProvince = model.HomeLocation.StateOrProvince;
                    Resource_HomeLocationPostalCode = model.HomeLocation.PostalCode;
                    Resource_HomeLocationResponseRegion = model.HomeLocation.ResponseRegion;
                    Resource_HomeLocationLatitude = model.HomeLocation.Latitude;
                    Resource_HomeLocationLongitude = model.HomeLocation.Longitude;
                    Resource_HomeLocationNationalGrid = model.HomeLocation.NationalGrid;
                }

                // The same eleven values for the present location, checked independently of the
                // home location.
                if (model.PresentLocation != null)
                {
                    Resource_PresentLocationName = model.PresentLocation.Name;
                    Resource_PresentLocationDescription = model.PresentLocation.Description;
                    Resource_PresentLocationAddress = model.PresentLocation.Address;
                    Resource_PresentLocationCity = model.PresentLocation.City;
                    Resource_PresentLocationCounty = model.PresentLocation.County;
                    Resource_PresentLocationStateOrProvince = model.PresentLocation.StateOrProvince;
                    Resource_PresentLocationPostalCode = model.PresentLocation.PostalCode;
                    Resource_PresentLocationResponseRegion = model.PresentLocation.ResponseRegion;
                    Resource_PresentLocationLatitude = model.PresentLocation.Latitude;
                    Resource_PresentLocationLongitude = model.PresentLocation.Longitude;
                    Resource_PresentLocationNationalGrid = model.PresentLocation.NationalGrid;
                }

                // Model details are read only under a manufacturer, so a Model without a
                // Manufacturer leaves all six model members null.
                if (model.Manufacturer != null)
                {
                    Resource_ManufacturerName = model.Manufacturer.Name;
                    Resource_ManufacturerDescription = model.Manufacturer.Description;

                    if (model.Model != null)
                    {
                        Resource_ManufacturerModelName = model.Model.Name;
                        Resource_ManufacturerModelDescription = model.Model.Description;
                        Resource_ManufacturerModelLength = model.Model.Length;
                        Resource_ManufacturerModelWidth = model.Model.Width;
                        Resource_ManufacturerModelHeight = model.Model.Height;
                        Resource_ManufacturerModelWeight = model.Model.Weight;
                    }
                }

                // Copied directly; the readiness flag is whatever the model last stored and is not
                // recomputed here.
                Resource_SerialNumber = model.SerialNumber;
                Resource_MinimumLeadTime = model.MinimumLeadTime;
                Resource_MaximumDeploymentTime = model.MaximumDeploymentTime;
                Resource_IsMutualAidReady = model.IsMutualAidReady;

                // Builds a lookup from text type to text, and a null Text collection becomes an
                // empty lookup, so all six text members end up null. Each type may appear only
                // once, because ToDictionary throws ArgumentException on a repeated key. For
                // example, a single Notes entry "Keep fueled" gives Resource_Notes "Keep fueled"
                // and null for the other five.
                var resourceTextByType = model.Text != null ? model.Text.ToDictionary(m => m.Type, m => m.Text) : new Dictionary<ResourceTextType, string>();
                Resource_Notes = resourceTextByType.ContainsKey(ResourceTextType.Notes) ? resourceTextByType[ResourceTextType.Notes] : null;
                Resource_Restrictions = resourceTextByType.ContainsKey(ResourceTextType.Restrictions) ? resourceTextByType[ResourceTextType.Restrictions] : null;
                Resource_RequestInstructions = resourceTextByType.ContainsKey(ResourceTextType.RequestInstructions) ? resourceTextByType[ResourceTextType.RequestInstructions] : null;
                Resource_ReleaseReturnInstructions = resourceTextByType.ContainsKey(ResourceTextType.ReleaseReturnInstructions) ? resourceTextByType[ResourceTextType.ReleaseReturnInstructions] : null;
                // Resource_SustainabilityRequirements is filled from the
                // SustainabilityInstructions text type.
                Resource_SustainabilityRequirements = resourceTextByType.ContainsKey(ResourceTextType.SustainabilityInstructions) ? resourceTextByType[ResourceTextType.SustainabilityInstructions] : null;
                Resource_ReimbursementInstructions = resourceTextByType.ContainsKey(ResourceTextType.ReimbursementInstructions) ? resourceTextByType[ResourceTextType.ReimbursementInstructions] : null;
            }
        }

        #endregion
    }
}
