/*
 * Builds the complete API view of a resource from its model: scalar fields, nested DTOs for
 * related entities, and lists for certifications, contacts, contact groups, contracts, text,
 * custom attribute values and links. The base constructors copy Id, Name, OrgId and OrgName first.
 * Each nested DTO is created only when its model reference is non-null. Each list is always
 * created, empty when the model's collection is null. The read-only *Name properties are not
 * DataMembers; they give UI code flat display strings.
 */
namespace Iris.Core.Api.V1
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Runtime.Serialization;
    using Iris.Core.Model;

    [DataContract(Name = "Resource", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    [Description("External Resource")]
    public class ResourceDto : ModelOrgEntityDto
    {
        /// <summary>
        /// Order continues from 4 after the inherited Id, Name, OrgId and OrgName members at 0
        /// through 3.
        /// </summary>
        [DataMember(Order = 4)]
        public string Alias { get; set; }

        [DataMember(Order = 5)]
        public string Status { get; set; }

        /// <summary>
        /// StatusName duplicates Status under a display label and is not serialized.
        /// </summary>
        [Display(Name = "Status")]
        public string StatusName => this.Status;

        [DataMember(Order = 6)]
        [Display(Name = "Resource Typing Definition")]
        public DefinitionResourceDto Definition { get; set; }

        /// <summary>
        /// Each *Name helper returns an empty string when its nested DTO is null, so display code
        /// never has to handle null.
        /// </summary>
        [Display(Name = "Resource Typing Definition")]
        public string DefinitionName => this.Definition == null ? string.Empty : this.Definition.Name;

        [DataMember(Order = 7)]
        public string Type { get; set; }

        [Display(Name = "Type")]
        public string TypeName => this.Type;

        [DataMember(Order = 8)]
        public OwnerDto Owner { get; set; }

        [Display(Name = "Owner")]
        public string OwnerName => this.Owner == null ? string.Empty : this.Owner.Name;

        [DataMember(Order = 9)]
        [Display(Name = "Home Location")]
        public LocationDto HomeLocation { get; set; }

        [DataMember(Order = 10)]
        [Display(Name = "Present Location")]
        public LocationDto PresentLocation { get; set; }

        [DataMember(Order = 11)]
        public ManufacturerDto Manufacturer { get; set; }

        [Display(Name = "Manufacturer")]
        public string ManufacturerName => this.Manufacturer == null ? string.Empty : this.Manufacturer.Name;

        [DataMember(Order = 12)]
        public ManufacturerModelDto Model { get; set; }

        [Display(Name = "Model")]
        public string ModelName => this.Model == null ? string.Empty : this.Model.Name;

        [DataMember(Order = 13)]
        [Display(Name = "Serial Number")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// The lead time is in hours and the deployment time in days, according to the labels; both
        /// stay null when unknown.
        /// </summary>
        [DataMember(Order = 14)]
        [Display(Name = "Minimum Lead Time (hours)")]
        public int? MinimumLeadTime { get; set; }

        [DataMember(Order = 15)]
        [Display(Name = "Maximum Deployment Time (days)")]
        public int? MaximumDeploymentTime { get; set; }

        [DataMember(Order = 16)]
        public List<ResourceCertificationDto> Certifications { get; set; }

        [DataMember(Order = 17)]
        [Display(Name = "Point of Contacts")]
        public List<ResourceContactDto> Contacts { get; set; }

        [DataMember(Order = 18)]
        public List<ResourceContactGroupDto> ContactGroups { get; set; }

        [DataMember(Order = 19)]
        public List<ResourceContractDto> Contracts { get; set; }

        [DataMember(Order = 20)]
        public List<ResourceTextDto> Text { get; set; }

        [DataMember(Order = 21)]
        [Display(Name = "Custom Attributes")]
        public List<CustomAttributeValueDto> CustomAttributeValues { get; set; }

        [DataMember(Order = 22)]
        public List<LinkDto> Links { get; set; }

        /// <summary>
        /// Constructes a <see cref="ResourceDto"/> object
        /// </summary>
        public ResourceDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="Resource"/> object
        /// </summary>
        public ResourceDto(Resource model) : base(model)
        {
            if (model == null) return;

            this.Alias = model.Alias;
            // The status travels as the model's StatusName string, not as a nested object.
            this.Status = model.StatusName;
            // The null checks leave these nested members null instead of creating empty DTOs,
            // which keeps the *Name helpers on their empty-string branch.
            if (model.Definition != null) this.Definition = new DefinitionResourceDto(model.Definition);
            this.Type = model.TypeName;
            if (model.Owner != null) this.Owner = new OwnerDto(model.Owner);
            if (model.HomeLocation != null) this.HomeLocation = new LocationDto(model.HomeLocation);
            if (model.PresentLocation != null) this.PresentLocation = new LocationDto(model.PresentLocation);
            if (model.Manufacturer != null) this.Manufacturer = new ManufacturerDto(model.Manufacturer);
            if (model.Model != null) this.Model = new ManufacturerModelDto(model.Model);
            this.SerialNumber = model.SerialNumber;
            this.MinimumLeadTime = model.MinimumLeadTime;
            this.MaximumDeploymentTime = model.MaximumDeploymentTime;

            // Lists are created before their null checks, so clients receive an empty list rather
            // than null when the model has no entries.
            this.Certifications = new List<ResourceCertificationDto>();
            if (model.Certifications != null)
                this.Certifications.AddRange(model.Certifications.Select(m => new ResourceCertificationDto(m)));

            this.Contacts = new List<ResourceContactDto>();
            if (model.Contacts != null)
                this.Contacts.AddRange(model.Contacts.Select(m => new ResourceContactDto(m)));

            this.ContactGroups = new List<ResourceContactGroupDto>();
            if (model.ContactGroups != null)
                this.ContactGroups.AddRange(model.ContactGroups.Select(m => new ResourceContactGroupDto(m)));

            this.Contracts = new List<ResourceContractDto>();
            if (model.Contracts != null)
                this.Contracts.AddRange(model.Contracts.Select(m => new ResourceContractDto(m)));

            this.Text = new List<ResourceTextDto>();
            if (model.Text != null)
                this.Text.AddRange(model.Text.Select(m => new ResourceTextDto(m)));

            this.CustomAttributeValues = new List<CustomAttributeValueDto>();
            // Each element is unwrapped through its CustomAttributeValue property before
            // conversion, so the DTO list holds the values themselves rather than the elements
            // that carry them.
            if (model.CustomAttributeValues != null)
                this.CustomAttributeValues.AddRange(model
                    .CustomAttributeValues
                    .Select(m => new CustomAttributeValueDto(m.CustomAttributeValue)));

            // Links are unwrapped the same way, through each element's Link property, before each
            // becomes a LinkDto.
            this.Links = new List<LinkDto>();
            if (model.Links != null)
                this.Links.AddRange(model
                    .Links
                    .Select(m => new LinkDto(m.Link)));
        }
    }
}
