/*
 * Defines the manufacturer entity, its child model entity carrying description and physical
 * measurements, and the services that manage them per organization. Each Copy(deep, keepIds)
 * creates a fresh object and fills it through the matching Copy(source) overload, which checks the
 * source type and runs the base copy before copying its own fields. A deep manufacturer copy also
 * clones each child model. ManufacturerService exposes a model sub-service built from the same
 * dependencies. That sub-service's GetAll returns only models whose parent manufacturer belongs to
 * the session's current organization.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Runtime.Serialization;
using Iris.Core.Infrastructure;
using Newtonsoft.Json;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
  [DataContract]
  public class Manufacturer : ModelOrgEntity
  {
    [StringLength(500)]
    [DataType(DataType.MultilineText)]
    [DataMember]
    [ViewOptions(Tooltip = "Enter a Description for the selected Manufacturer.")]
    public string Description { get; set; }

    /// <summary>
    /// Excluded from the data contract, so serialized manufacturers carry no child models.
    /// </summary>
    [IgnoreDataMember]
    public virtual IList<ManufacturerModel> Models { get; set; }

    public override ModelEntity Copy(bool deep = true, bool keepIds = true)
    {
      Manufacturer copyModel = new Manufacturer();
      copyModel.Copy(this, deep, keepIds);
      return copyModel;
    }

    public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
    {
      // Throws before any field changes when the source is null or not a Manufacturer.
      if (sourceModel == null || !(sourceModel is Manufacturer))
        throw new System.InvalidCastException("Model was expected to be non-null and of type: " + typeof(Manufacturer).Name);

      Manufacturer m = (Manufacturer)sourceModel;
      base.Copy(m, deep, keepIds);
      Description = m.Description;

      if (deep)
      {
        // With no source models, Models is left as it was on this object rather than cleared.
        if (m.Models != null && m.Models.Count > 0)
        {
          Models = new List<ManufacturerModel>(m.Models.Count);
          foreach (var item in m.Models)
          {
            var model = (ManufacturerModel)item.Copy(deep, keepIds);
            // Without kept ids the cloned child's ParentId is reset to 0, so it doesn't point at
            // the source manufacturer.
            if (!keepIds) model.ParentId = 0;
            Models.Add(model);
          }
        }
      }
    }
  }

  [DataContract]
  [Description("Manufacturer Model")]
  public class ManufacturerModel : ModelChildEntity<Manufacturer>
  {
    /// <summary>
    /// Stored in the ManufacturerId column; the unmapped ManufacturerId property below reads and
    /// writes this same value.
    /// </summary>
    [Column("ManufacturerId", Order = 2)]
    public override int ParentId { get; set; }

    [NotMapped]
    [Display(Name = "Manufacturer")]
    [DataMember]
    public int ManufacturerId
    {
      get { return ParentId; }
      set { ParentId = value; }
    }

    [NotMapped]
    [JsonIgnore]
    public Manufacturer Manufacturer
    {
      get { return Parent; }
      set { Parent = value; }
    }

    [NotMapped]
    [Display(Name = "Manufacturer")]
    public string ManufacturerName
    {
      // Empty rather than null when the parent isn't set.
      get { return (Parent == null) ? string.Empty : Parent.Name; }
    }

    public override string Name { get; set; }

    [NotMapped]
    [Display(Name = "Full Name")]
    public string FullName
    {
      // Example: parent "Acme" with a null Name gives "Acme"; no parent with Name "X1" gives "X1",
      // since Trim drops the leading space.
      get { return (ManufacturerName + " " + (Name ?? string.Empty)).Trim(); }
    }

    [StringLength(500)]
    [DataType(DataType.MultilineText)]
    [ViewOptions(Tooltip = "Enter valid description.")]
    [DataMember]
    public string Description { get; set; }

    /// <summary>
    /// The measurements are nullable and shown with two decimals, e.g. 12.5 displays as 12.50.
    /// </summary>
    [Display(Name = "Length (ft)")]
    [ViewOptions(Tooltip = "Enter numeric values only for the overall resource length in feet.")]
    [DisplayFormat(DataFormatString = "{0:n2}", ApplyFormatInEditMode = true)]
    [DataMember]
    public decimal? Length { get; set; }

    [Display(Name = "Width (ft)")]
    [ViewOptions(Tooltip = "Enter numeric values only for the overall resource width in feet.")]
    [DisplayFormat(DataFormatString = "{0:n2}", ApplyFormatInEditMode = true)]
    [DataMember]
    public decimal? Width { get; set; }

    [Display(Name = "Height (ft)")]
    [ViewOptions(Tooltip = "Enter numeric values only for the overall resource height in feet.")]
    [DisplayFormat(DataFormatString = "{0:n2}", ApplyFormatInEditMode = true)]
    [DataMember]
    public decimal? Height { get; set; }

    [Display(Name = "Weight (lbs)")]
    [ViewOptions(Tooltip = "Enter numeric values only for the overall resource weight in pounds.")]
    [DisplayFormat(DataFormatString = "{0:n2}", ApplyFormatInEditMode = true)]
    [DataMember]
    public decimal? Weight { get; set; }

    /// <summary>
    /// Returns a new ManufacturerModel; the deep flag goes only to the base copy, since this class
    /// has no children to clone.
    /// </summary>
    public override ModelChildEntity<Manufacturer> Copy(bool deep = true, bool keepIds = true)
    {
      ManufacturerModel copyModel = new ManufacturerModel();
      copyModel.Copy(this, deep, keepIds);
      return copyModel;
    }

    public override void Copy(ModelChildEntity<Manufacturer> sourceModel, bool deep = true, bool keepIds = true)
    {
      // Throws before any field changes when the source is null or not a ManufacturerModel.
      if (sourceModel == null || !(sourceModel is ManufacturerModel))
        throw new System.InvalidCastException("Model was expected to be non-null and of type: " + typeof(ManufacturerModel).Name);

      ManufacturerModel m = (ManufacturerModel)sourceModel;
      base.Copy(m, deep, keepIds);
      Description = m.Description;
      Length = m.Length;
      Width = m.Width;
      Height = m.Height;
      Weight = m.Weight;
    }
  }

  public class ManufacturerService : ModelOrgEntityService<Manufacturer, IManufacturerService>, IManufacturerService
  {
    /// <summary>
    /// Gives callers model operations through the manufacturer service, sharing its repository,
    /// authorizer, logger, settings and session.
    /// </summary>
    public ManufacturerModelSubService Model { get; protected set; }

    public ManufacturerService(IRepository repository, IOrgAuthorizer authorizer, ILogger<IManufacturerService> logger,
      IUserSettingsProvider settings, IUserOrgSession userSession) : base(repository, authorizer, logger, settings, userSession)
    {
      Model = new ManufacturerModelSubService(repository, authorizer, logger, settings, userSession);
    }
  }

  [IgnoreService]
  public class ManufacturerModelSubService : ModelChildService<Manufacturer, ManufacturerModel, IManufacturerService>
  {
    private readonly IUserOrgSession _userSession;

    public ManufacturerModelSubService(IRepository repository, IOrgAuthorizer authorizer, ILogger<IManufacturerService> logger,
      IUserSettingsProvider settings, IUserOrgSession userSession) : base(repository, authorizer, logger, settings)
    {
      _userSession = userSession;
    }

    public IEnumerable<ManufacturerModel> GetAll()
    {
      // The current organization is read from the session on each call, and the filtered models go
      // through the base Order before returning.
      return Order(_repository.GetAll<ManufacturerModel>(m => m.Parent.OrgId == _userSession.CurrentOrg.Id));
    }
  }
}
