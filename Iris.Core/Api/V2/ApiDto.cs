using Iris.Core.Model;
using Miroro.Common.Core;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;

namespace Iris.Core.Api.V2
{
	#region Contract DTos

    /// <summary>
    /// A data transfer object (DTO) containing Contract model properties.
    /// </summary>
    [DataContract(Name = "Contract", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class ContractDto : ModelOrgEntityDto
	{
        #region properties

        /// <summary>
        /// Gets or sets the contract description.
        /// </summary>
        [DataMember(Order = 4)]
        public string Description { get; set; }

        /// <summary>
        /// Links are created only by the model constructor. They are null after the default
        /// constructor or with a null model; otherwise the list is empty when model.Links is null.
        /// </summary>
        [DataMember(Order = 5)]
        public List<LinkDto> Links { get; set; }

        #endregion


        #region creators

        public ContractDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.Contract"/>
		/// used to initialize the members of the current
		/// Contract request instance.
		/// </param>
		public ContractDto(Contract model) : base(model)
        {
			// A null model leaves Description and Links null. The base constructors have already
			// returned early, leaving Id 0 and OrgId 0.
			if(model == null)
            {
                return;
            }

			Description = model.Description;

            // add links.
            Links = new List<LinkDto>();

            if(model.Links != null)
            {
                // Source entries wrap the link, so each DTO is built from m.Link. The list keeps
                // the source order.
                Links.AddRange(
                    model.Links
                    .Select(m => new LinkDto(m.Link))
                );
            }
		}
		#endregion
	}
	#endregion

	#region CustomAttributeValue DTos

    /// <summary>
    /// A data transfer object (DTO) containing CustomAttributeValue model properties.
    /// </summary>
    [DataContract(Name = "CustomAttributeValue", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class CustomAttributeValueDto : ModelEntityDto
	{
        #region properties

        /// <summary>
        /// Gets or sets the custom  CustomAttributeValue value.
        /// </summary>
        [DataMember(Order = 2)]
        public string Value { get; set; }

        #endregion


        #region creators

        public CustomAttributeValueDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.CustomAttributeValue"/>
		/// used to initialize the members of the current
		/// CustomAttributeValue request instance.
		/// </param>
		public CustomAttributeValueDto(CustomAttributeValue model) : base(model)
        {
			// A null model leaves Name and Value null and Id 0.
			if(model == null)
            {
                return;
            }

            // This must run after the base constructor, which set Name from model.Name. Here Name
            // becomes the attribute's name and the model's own Name moves to Value. Id keeps the
            // base's copy.
            Name = model.CustomAttributeName;
            Value = model.Name;
        }
		#endregion
	}
	#endregion

	#region Instance DTos

    /// <summary>
    /// A data transfer object (DTO) containing Instance model properties.
    /// </summary>
    [DataContract(Name = "Instance", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class InstanceDto : ModelBaseDto
	{
        #region properties

        /// <summary>
        /// Gets or sets an UUID used to identify the IRIS instance.
        /// </summary>
        [DataMember(Order = 1)]
        public string InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the IRIS instance name.
        /// </summary>
        [DataMember(Order = 2)]
        public string InstanceName { get; set; }

        /// <summary>
        /// Gets or sets the IRIS instance version.
        /// </summary>
        [DataMember(Order = 3)]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the name of the person responsible for the IRIS instance.
        /// </summary>
        [DataMember(Order = 4)]
        public string ContactName { get; set; }

        /// <summary>
        /// Gets or sets the email of the person responsible for the IRIS instance.
        /// </summary>
        [DataMember(Order = 5)]
        public string ContactEmail { get; set; }

        /// <summary>
        /// Gets or sets the phone number of the person responsible for the IRIS instance.
        /// </summary>
        [DataMember(Order = 6)]
        public string ContactPhone { get; set; }

        /// <summary>
        /// Gets or sets the organization name where the IRIS instance is deployed.
        /// </summary>
        [DataMember(Order = 7)]
        public string OrganizationName { get; set; }

        /// <summary>
        /// Gets or sets the organization city where the IRIS instance is deployed.
        /// </summary>
        [DataMember(Order = 8)]
        public string OrganizationCity { get; set; }

        /// <summary>
        /// Gets or sets the organization state or province where the IRIS instance is deployed.
        /// </summary>
        [DataMember(Order = 9)]
        public string OrganizationStateOrProvince { get; set; }

        #endregion


        #region creators

        /// <summary>
        /// V1 also uses the contract name Instance, and only the namespace tells the two apart on
        /// the wire.
        /// </summary>
        public InstanceDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Hub.Core.Model.Instance"/>
		/// used to initialize the members of the current
		/// Instance request instance.
		/// </param>
		public InstanceDto(Hub.Core.Model.Instance model)
        {
			// A null model gives an instance with every field null.
			if(model == null)
            {
                return;
            }

			InstanceId = model.InstanceId;
			// The hub model's Name is published as InstanceName.
			InstanceName = model.Name;
			Version = model.Version;
			ContactName = model.ContactName;
			ContactEmail = model.ContactEmail;
			ContactPhone = model.ContactPhone;
			OrganizationName = model.OrganizationName;
			OrganizationCity = model.OrganizationCity;
			OrganizationStateOrProvince = model.OrganizationStateOrProvince;
		}
		#endregion
	}
	#endregion

	#region Link DTos

    /// <summary>
    /// A data transfer object (DTO) containing Link model properties.
    /// </summary>
    [DataContract(Name = "Link", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class LinkDto : ModelEntityDto
	{
        #region properties

        /// <summary>
        /// Address follows the inherited Id at Order 0 and Name at Order 1.
        /// </summary>
        [DataMember(Order = 2)]
        public string Address { get; set; }

        #endregion


        #region creators

        public LinkDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.Link"/>
		/// used to initialize the members of the current
		/// Link request instance.
		/// </param>
		public LinkDto(Link model) : base(model)
        {
			// For a null model the base constructor has already left Id 0 and Name null.
			if(model == null)
            {
                return;
            }

			Address = model.Address;
		}
		#endregion
	}
	#endregion

	#region Location DTos

    /// <summary>
    /// A data transfer object (DTO) containing Location model properties.
    /// </summary>
    [DataContract(Name = "Location", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class LocationDto : ModelOrgEntityDto
	{
        #region properties

        /// <summary>
        /// Location owned by an org. The inherited members take Orders 0 to 3, so its own fields
        /// start at 4.
        /// </summary>
        [DataMember(Order = 4)]
        public string Description { get; set; }

        [DataMember(Order = 5)]
        public string Address { get; set; }

        [DataMember(Order = 6)]
        public string City { get; set; }

        [DataMember(Order = 7)]
        public string County { get; set; }

        /// <summary>
        /// Display names only label the value in a UI. The serialized element name stays the
        /// property name.
        /// </summary>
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
        /// Nullable, so a location without a position serializes as nil rather than as 0, 0.
        /// </summary>
        [DataMember(Order = 11)]
        public double? Latitude { get; set; }

        [DataMember(Order = 12)]
        public double? Longitude { get; set; }

        [DataMember(Order = 13)]
        public string NationalGrid { get; set; }

        #endregion


        #region creators

        public LocationDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.Location"/>
		/// used to initialize the members of the current
		/// Location request instance.
		/// </param>
		public LocationDto(Location model) : base(model)
        {
			// A null model leaves every location field null.
			if(model == null)
            {
                return;
            }

			Description = model.Description;
			Address = model.Address;
			City = model.City;
			County = model.County;
			StateOrProvince = model.StateOrProvince;
			PostalCode = model.PostalCode;
			ResponseRegion = model.ResponseRegion;
			Latitude = model.Latitude;
			Longitude = model.Longitude;
			NationalGrid = model.NationalGrid;
		}
		#endregion
	}
	#endregion

	#region Manufacturer DTos

    /// <summary>
    /// A data transfer object (DTO) containing Manufacturer model properties.
    /// </summary>
    [DataContract(Name = "Manufacturer", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class ManufacturerDto : ModelOrgEntityDto
	{
        #region properties

        /// <summary>
        /// Description takes Order 4, the first free slot after ModelOrgEntityDto's members.
        /// </summary>
        [DataMember(Order = 4)]
        public string Description { get; set; }

        #endregion


        #region creators

        public ManufacturerDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.Manufacturer"/>
		/// used to initialize the members of the current
		/// Manufacturer request instance.
		/// </param>
		public ManufacturerDto(Manufacturer model) : base(model)
        {
			// A null model yields an empty DTO rather than an exception.
			if(model == null)
            {
                return;
            }

			Description = model.Description;
		}
		#endregion
	}
	#endregion

	#region ManufacturerModel DTos

    /// <summary>
    /// A data transfer object (DTO) containing ManufacturerModel model properties.
    /// </summary>
    [DataContract(Name = "ManufacturerModel", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class ManufacturerModelDto : ModelEntityDto
	{
        #region properties

        /// <summary>
        /// Based on ModelEntityDto, so it has no org fields and its own members start at Order 2.
        /// </summary>
        [DataMember(Order = 2)]
        public string Description { get; set; }

        /// <summary>
        /// Feet and pounds appear only in the Display labels. Values are copied from the model
        /// without conversion.
        /// </summary>
        [DataMember(Order = 3)]
        [Display(Name = "Length (ft)")]
        public decimal? Length { get; set; }

        [DataMember(Order = 4)]
        [Display(Name = "Width (ft)")]
        public decimal? Width { get; set; }

        [DataMember(Order = 5)]
        [Display(Name = "Height (ft)")]
        public decimal? Height { get; set; }

        [DataMember(Order = 6)]
        [Display(Name = "Weight (lbs)")]
        public decimal? Weight { get; set; }

        #endregion


        #region creators

        public ManufacturerModelDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.ManufacturerModel"/>
		/// used to initialize the members of the current
		/// ManufacturerModel request instance.
		/// </param>
		public ManufacturerModelDto(ManufacturerModel model) : base(model)
        {
			// A null model leaves all dimensions null.
			if(model == null)
            {
                return;
            }

			Description = model.Description;
			Length = model.Length;
			Width = model.Width;
			Height = model.Height;
			Weight = model.Weight;
		}
		#endregion
	}
	#endregion


	#region base classes

	/// <summary>
	/// A data transfer object (DTO) used as the base class for all other data transfer object entities used throughout the api.
	/// </summary>
	[DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public abstract class ModelBaseDto : IExtensibleDataObject
    {
        #region IExtensibleDataObject Members 

		/// <summary>
		/// Gets or sets a data structure that stores the extended data that
		/// has been passed in the current version of the IRIS API.
		/// Extended data is data that was sent to an earlier version of the
		/// API that is returned back by that earlier version instead of
		/// being ignored and dropped as unknown data during a roundtrip.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
        #endregion


        #region creators

        /// <summary>
        /// DataContractSerializer does not run constructors when deserializing, so initialization
        /// placed in a DTO constructor never reaches incoming objects.
        /// </summary>
        public ModelBaseDto()
        {

        }

        #endregion
    }

	/// <summary>
	/// A data transfer object (DTO) used as the base class for all other data transfer object entities
	/// that have an <see cref="int"/> id and a <see cref="string"/> name.
	/// </summary>
	[DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public abstract class ModelEntityDto : ModelBaseDto
    {
        #region properties

        /// <summary>
        /// Orders 0 and 1 belong here. The serializer writes base members before derived ones, so a
        /// derived class's Order values only rank members within that class.
        /// </summary>
        [DataMember(Order = 0)]
        public int Id { get; set; }

        [DataMember(Order = 1)]
        public string Name { get; set; }

        #endregion


        #region creators

        public ModelEntityDto()
		{

		}

        /// <summary>
        /// Iniitializes a new instance based on the parameters.
        /// </summary>
        /// <param name="model">
        /// A <see cref="IModelEntity">IModelEntity</see>
        /// used to initialize the Id and Name properties of the new instance.
        /// </param>
        public ModelEntityDto(IModelEntity model)
        {
            // A null model leaves Id 0 and Name null. Derived constructors run afterwards and make
            // their own null check.
            if(model == null)
            {
                return;
            }
            
            Id = model.Id;
            Name = model.Name;
        }

		#endregion
    }

	/// <summary>
	/// A data transfer object (DTO) used as the base class for all other data transfer object entities
	/// that have an organization relationship.
	/// </summary>
	[DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public abstract class ModelOrgEntityDto : ModelEntityDto
	{
        #region properties

        /// <summary>
        /// The org fields take Orders 2 and 3, so org-scoped DTOs number their own members from 4.
        /// </summary>
        [DataMember(Order = 2)]
        public int OrgId { get; set; }

        /// <summary>
        /// Gets or sets the name of the organization
        /// entity record to which this entity record belongs.
        /// </summary>
        [DataMember(Order = 3)]
        [Display(Name = "Organization")]
        public string OrgName { get; set; }

        #endregion


        #region creators

        public ModelOrgEntityDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="ModelOrgEntity">ModelOrgEntity</see>
		/// used to initialize the Id, Name,
		/// <see cref="ModelOrgEntity.OrgId"/> and
		/// <see cref="ModelOrgEntity.OrgName"/> properties of the new instance.
		/// </param>
		public ModelOrgEntityDto(ModelOrgEntity model) : base(model)
        {
            // Id and Name were already copied by the base constructor, so only the org pair is
            // added here.
            if(model == null)
            {
                return;
            }
            
            OrgId = model.OrgId;
            OrgName = model.OrgName;
        }

		#endregion
	}
	#endregion

	#region Org DTos

    /// <summary>
    /// A data transfer object (DTO) containing Org model properties.
    /// </summary>
    [DataContract(Name = "Org", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class OrgDto : ModelEntityDto
	{
		#region creators

        /// <summary>
        /// Carries only the inherited Id and Name. The model constructor adds nothing to the base
        /// mapping.
        /// </summary>
        public OrgDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.Org"/>
		/// used to initialize the members of the current
		/// Org request instance.
		/// </param>
		public OrgDto(Org model) : base(model)
        {

		}
		#endregion
	}
	#endregion

	#region Owner DTos

    /// <summary>
    /// A data transfer object (DTO) containing Owner model properties.
    /// </summary>
    [DataContract(Name = "Owner", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class OwnerDto : ModelOrgEntityDto
	{
        #region properties

        /// <summary>
        /// Description is Order 4, after the inherited id, name and org fields.
        /// </summary>
        [DataMember(Order = 4)]
        public string Description { get; set; }

        #endregion


        #region creators

        public OwnerDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.Owner"/>
		/// used to initialize the members of the current
		/// Owner request instance.
		/// </param>
		public OwnerDto(Owner model) : base(model)
        {
			// A null model leaves Description null and OrgId 0.
			if(model == null)
            {
                return;
            }

			Description = model.Description;
		}
		#endregion
	}
	#endregion

	#region PagedResultDto DTos

	/// <summary>
	/// A data transfer object (DTO) used in the returning a paged list of results.
	/// </summary>
	[DataContract(Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public abstract class PagedResultDto : IExtensibleDataObject
	{
		#region properties

		/// <summary>
		/// Gets or sets the zero-based index that indicates where the 
		/// first item of the returned items begins
		/// in the entire logical list of items.
		/// </summary>
		[DataMember(Order = 1)]
		public int Offset { get; set; }

		/// <summary>
		/// Gets or sets the page number returned.
		/// </summary>
		[DataMember(Order = 2)]
		public int Page { get; set; }

		/// <summary>
		/// Gets or sets the total number of items available.
		/// </summary>
		[DataMember(Order = 3)]
		public int ItemCount { get; set; }

		/// <summary>
		/// Gets or sets the total number of pages available given 
		/// the current <see cref="PageItemCount">number of items per page</see>.
		/// </summary>
		[DataMember(Order = 4)]
		public int PageCount { get; set; }

		/// <summary>
		/// Gets or sets the number of items that can be returned in 
		/// each page.
		/// </summary>
		[DataMember(Order = 5)]
		public int PageItemCount { get; set; }

		/// <summary>
		/// Gets or sets a data structure that stores the extended data that
		/// has been passed in the current version of the IRIS API.
		/// Extended data is data that was sent to an earlier version of the
		/// API that is returned back by that earlier version instead of
		/// being ignored and dropped as unknown data during a roundtrip.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		#endregion


		#region creators

		/// <summary>
		/// The paging fields stay 0 unless the object is built from an OrderedOffset or an
		/// OrderedPage.
		/// </summary>
		public PagedResultDto()
		{
            
		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="orderedOffset">
		/// An <see cref="OrderedOffset"/>
		/// used to initialize the 
		/// <see cref="Offset"/>,
		/// <see cref="ItemCount">item count</see>,
		/// <see cref="PageCount">page count</see> and
		/// <see cref="PageItemCount">page item count</see>
		/// properties of the new instance.
		/// </param>
		public PagedResultDto(OrderedOffset orderedOffset)
		{
			if(orderedOffset == null)
			{
				return;
			}

			// Offset is zero-based, so an offset of 20 means the first returned item is the 21st
			// in the full list.
			Offset = orderedOffset.Offset;
			// These three nullables must be set on the offset before this runs, because .Value on
			// an empty nullable throws InvalidOperationException.
			ItemCount = orderedOffset.ItemCount.Value;
			PageCount = orderedOffset.PageCount.Value;
			PageItemCount = orderedOffset.PageItemCount.Value;
        }

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="orderedPage">
		/// An <see cref="OrderedPage"/>
		/// used to initialize the 
		/// <see cref="Page"/>,
		/// <see cref="Offset"/>,
		/// <see cref="ItemCount">item count</see>,
		/// <see cref="PageCount">page count</see> and
		/// <see cref="PageItemCount">page item count</see>
		/// properties of the new instance.
		/// </param>
		public PagedResultDto(OrderedPage orderedPage) : this((OrderedOffset)orderedPage)
		{
			// A null orderedPage reaches the offset constructor as null through the cast, so every
			// count and Page stay 0.
			if(orderedPage == null)
			{
				return;
			}

			// Page is the only field an OrderedPage adds; the rest came from the chained
			// constructor.
			Page = orderedPage.Page;
        }

		#endregion
	}
	#endregion

	#region PersonTraining DTos

    /// <summary>
    /// A data transfer object (DTO) containing PersonTraining model properties.
    /// </summary>
    [DataContract(Name = "PersonTraining", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class PersonTrainingDto : ModelBaseDto
	{
        #region properties

        [DataMember(Order = 0)]
        public TrainingDto Training { get; set; }

        [DataMember(Order = 1)]
        public string Number { get; set; }

        /// <summary>
        /// The date format applies to display only. The serialized DateTime keeps its full value.
        /// </summary>
        [DataMember(Order = 2)]
        [DisplayFormat(DataFormatString = "{0:MM/dd/yyyy}")]
        public DateTime? Expires { get; set; }

        #endregion


        #region creators

        public PersonTrainingDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.PersonTraining"/>
		/// used to initialize the members of the current
		/// PersonTraining request instance.
		/// </param>
		public PersonTrainingDto(PersonTraining model)
        {
			if(model == null)
            {
                return;
            }

			// A TrainingDto is always created, even when model.Training is null.
			Training = new TrainingDto(model.Training);
			Number = model.Number;
			Expires = model.Expires;
		}
		#endregion
	}
	#endregion

	#region ResourceCertification DTos

    /// <summary>
    /// A data transfer object (DTO) containing ResourceCertification model properties.
    /// </summary>
    [DataContract(Name = "ResourceCertification", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class ResourceCertificationDto : ModelBaseDto
	{
        #region properties

        /// <summary>
        /// The certification, number and expiry of one certification held by a resource.
        /// </summary>
        [DataMember(Order = 0)]
        public CertificationDto Certification { get; set; }

        [DataMember(Order = 1)]
        public string Number { get; set; }

        [DataMember(Order = 2)]
        [DisplayFormat(DataFormatString = "{0:MM/dd/yyyy}")]
        public DateTime? Expires { get; set; }

        #endregion


        #region creators

        public ResourceCertificationDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.ResourceCertification"/>
		/// used to initialize the members of the current
		/// ResourceCertification request instance.
		/// </param>
		public ResourceCertificationDto(ResourceCertification model)
        {
			if(model == null)
            {
                return;
            }

			// A CertificationDto is always created, even when model.Certification is null.
			Certification = new CertificationDto(model.Certification);
			Number = model.Number;
			Expires = model.Expires;
		}
		#endregion
	}
	#endregion

	#region ResourceContact DTos

    /// <summary>
    /// A data transfer object (DTO) containing ResourceContact model properties.
    /// </summary>
    [DataContract(Name = "ResourceContact", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class ResourceContactDto : ModelBaseDto
	{
        #region properties

        /// <summary>
        /// Type holds the model's TypeName text. TypeName below has no DataMember and only gives it
        /// a display label.
        /// </summary>
        [DataMember(Order = 0)]
        public string Type { get; set; }

        /// <summary>
        /// Gets the type name.
        /// </summary>
        [Display(Name = "Type")]
        public string TypeName => Type;

        [DataMember(Order = 1)]
        public ContactDto Contact { get; set; }

        #endregion


        #region creators

        public ResourceContactDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.ResourceContact"/>
		/// used to initialize the members of the current
		/// ResourceContact request instance.
		/// </param>
		public ResourceContactDto(ResourceContact model)
        {
			if(model == null)
            {
                return;
            }

			Type = model.TypeName;
			// A ContactDto is always created, even for a null model.Contact.
			Contact = new ContactDto(model.Contact);
		}
		#endregion
	}
	#endregion

	#region ResourceContactGroup DTos

    /// <summary>
    /// A data transfer object (DTO) containing ResourceContactGroup model properties.
    /// </summary>
    [DataContract(Name = "ResourceContactGroup", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class ResourceContactGroupDto : ModelBaseDto
	{
        #region properties

        /// <summary>
        /// Type holds the model's TypeName text. Its display alias below is not serialized.
        /// </summary>
        [DataMember(Order = 0)]
        public string Type { get; set; }

        /// <summary>
        /// Gets the type name.
        /// </summary>
        [Display(Name = "Type")]
        public string TypeName => Type;

        [DataMember(Order = 1)]
        public ContactGroupDto Group { get; set; }

        /// <summary>
        /// Gets the group name.
        /// </summary>
        [Display(Name = "Group")]
        public string GroupName
        {
            get
            {
                // An absent group shows as an empty string, not null.
                if(Group == null)
                {
                    return string.Empty;
                }

                return Group.Name;
            }
        }

        #endregion


        #region creators

        public ResourceContactGroupDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.ResourceContactGroup"/>
		/// used to initialize the members of the current
		/// ResourceContactGroup request instance.
		/// </param>
		public ResourceContactGroupDto(ResourceContactGroup model)
        {
			if(model == null)
            {
                return;
            }

			Type = model.TypeName;
			// Group is always a new ContactGroupDto, even when model.Group is null, so GroupName
			// then reflects whatever Name that constructor leaves.
			Group = new ContactGroupDto(model.Group);
		}
		#endregion
	}
    #endregion

    #region PersonContractDtos

    /// <summary>
    /// A data transfer object (DTO) containing PersonContract model properties.
    /// </summary>
    [DataContract(Name = "PersonContract", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class PersonContractDto : ModelBaseDto
	{
        #region properties

        /// <summary>
        /// Same shape as ResourceContractDto but under its own contract name, so the two are not
        /// interchangeable on the wire.
        /// </summary>
        [DataMember(Order = 0)]
        public ContractDto Contract { get; set; }

        /// <summary>
        /// The n2 format shows two decimals for display only. The decimal is sent at full
        /// precision, and null means no rate was set.
        /// </summary>
        [DataMember(Order = 1)]
        [Display(Name = "Cost Per Day")]
        [DisplayFormat(DataFormatString = "{0:n2}")]
        public decimal? CostPerDay { get; set; }

        #endregion


        #region creators

        public PersonContractDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.PersonContract"/>
		/// used to initialize the members of the current
		/// PersonContract request instance.
		/// </param>
		public PersonContractDto(PersonContract model)
        {
			if(model == null)
            {
                return;
            }

			// A ContractDto is always created. For a null model.Contract it holds Id 0 and a null
			// Description and Links.
			Contract = new ContractDto(model.Contract);
			CostPerDay = model.CostPerDay;
		}
		#endregion
	}
	#endregion

	#region ResourceContract DTos

    /// <summary>
    /// A data transfer object (DTO) containing ResourceContract model properties.
    /// </summary>
    [DataContract(Name = "ResourceContract", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
	public class ResourceContractDto : ModelBaseDto
	{
        #region properties

        [DataMember(Order = 0)]
        public ContractDto Contract { get; set; }

        [DataMember(Order = 1)]
        [Display(Name = "Cost Per Day")]
        [DisplayFormat(DataFormatString = "{0:n2}")]
        public decimal? CostPerDay { get; set; }

        #endregion


        #region creators

        public ResourceContractDto()
		{

		}

		/// <summary>
		/// Iniitializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.ResourceContract"/>
		/// used to initialize the members of the current
		/// ResourceContract request instance.
		/// </param>
		public ResourceContractDto(ResourceContract model)
        {
			if(model == null)
            {
                return;
            }

			// A ContractDto is always created. For a null model.Contract it holds Id 0 and a null
			// Description and Links.
			Contract = new ContractDto(model.Contract);
			CostPerDay = model.CostPerDay;
		}
		#endregion
	}
	#endregion

	#region PersonDtos

	/// <summary>
	/// A data transfer object (DTO) containing Person model properties.
	/// </summary>
	[DataContract(Name = "Person", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
    [Description("External Person")]
	public class PersonDto : AssetDto
	{
        #region properties

        /// <summary>
        /// Contact and Supervisor stay null when the model lacks them; they are never filled with
        /// empty placeholders.
        /// </summary>
        [DataMember(Order = 9)]
		public ContactDto Contact { get; set; }

		/// <summary>
		/// Gets or sets the supervisor.
		/// </summary>
		[DataMember(Order = 10)]
		public ContactDto Supervisor { get; set; }

		/// <summary>
		/// Gets the supervisor name.
		/// </summary>
		[Display(Name = "Supervisor")]
		public string SupervisorName
		{
			get
			{
				// A missing supervisor shows as an empty string rather than null.
				if(Supervisor == null)
				{
					return string.Empty;
				}

				return Supervisor.Name;
			}
		}

		/// <summary>
		/// After the model constructor runs with a non-null model, the lists below are never null.
		/// Each is empty when its source collection is null.
		/// </summary>
		[DataMember(Order = 11)]
        public List<PersonPositionDto> Positions { get; set; }

        [DataMember(Order = 12)]
		public List<PersonTrainingDto> Training { get; set; }

        [DataMember(Order = 13)]
		public List<PersonContractDto> Contracts { get; set; }

        [DataMember(Order = 14)]
		public List<PersonTextDto> Text { get; set; }

        [DataMember(Order = 15)]
        [Display(Name = "Custom Attributes")]
        public List<CustomAttributeValueDto> CustomAttributeValues { get; set; }

        [DataMember(Order = 16)]
        public List<LinkDto> Links { get; set; }

        #endregion


        #region creators

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public PersonDto()
		{
			
		}

		/// <summary>
		/// Initializes a new instance based on the parameters.
		/// </summary>
		/// <param name="model">
		/// A <see cref="Model.Person"/>
		/// used to initialize the members of the current
		/// <see cref="PersonDto"/> instance.
		/// </param>
		public PersonDto(Model.Person model) : base(model)
		{
			// A null model leaves everything declared here null, including the lists.
			if(model == null)
			{
				return;
			}

			if(model.Contact != null)
            {
                Contact = new ContactDto(model.Contact);
            }

			if(model.Supervisor != null)
			{
				Supervisor = new ContactDto(model.Supervisor);
			}

			// Each list is created before its null check, so a person with no positions, training,
			// contracts, text, attributes or links gets empty lists.
			Positions = new List<PersonPositionDto>();

			if(model.Positions != null)
			{
				Positions.AddRange(
					model.Positions.Select(m => new PersonPositionDto(m))
				);
			}

			Training = new List<PersonTrainingDto>();

			if(model.Training != null)
			{
				Training.AddRange(
					model.Training.Select(m => new PersonTrainingDto(m))
				);
			}

			Contracts = new List<PersonContractDto>();

			if(model.Contracts != null)
			{
				Contracts.AddRange(
					model.Contracts.Select(m => new PersonContractDto(m))
				);
			}

			Text = new List<PersonTextDto>();

			if(model.Text != null)
			{
				Text.AddRange(
					model.Text.Select(m => new PersonTextDto(m))
				);
			}

            CustomAttributeValues = new List<CustomAttributeValueDto>();

            if(model.CustomAttributeValues != null)
            {
                // Source entries wrap the value, so each DTO is built from m.CustomAttributeValue,
                // whose own Name becomes the DTO's Value.
                CustomAttributeValues.AddRange(
                    model.CustomAttributeValues.Select(m => new CustomAttributeValueDto(m.CustomAttributeValue))
                );
            }

            Links = new List<LinkDto>();

            if(model.Links != null)
            {
                // Links are unwrapped the same way, through m.Link, keeping the source order.
                Links.AddRange(
                    model.Links.Select(m => new LinkDto(m.Link))
                );
            }
        }

		#endregion
	}
    #endregion
}
