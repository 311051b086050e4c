/*
 * Defines the Owner entity, an organization-scoped record with a multiline description, and its
 * service, which adds nothing to the generic organization entity service. Copy(deep, keepIds)
 * creates a new Owner and fills it through the overload that checks the source type, runs the base
 * copy, then copies the description.
 */
using System.ComponentModel.DataAnnotations;
using Iris.Core.Infrastructure;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System.Runtime.Serialization;

namespace Iris.Core.Model
{
  [DataContract]
  public class Owner : ModelOrgEntity
  {
    [StringLength(500)]
    [DataType(DataType.MultilineText)]
    [DataMember]
    [ViewOptions(Tooltip = "Enter a detailed description for the Resource Owner Name provided above.")]
    public string Description { get; set; }

    public override ModelEntity Copy(bool deep = true, bool keepIds = true)
    {
      Owner copyModel = new Owner();
      copyModel.Copy(this, deep, keepIds);
      return copyModel;
    }

    public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
    {
      // Throws before any field changes when the source is null or not an Owner.
      if (sourceModel == null || !(sourceModel is Owner))
        throw new System.InvalidCastException("Model was expected to be non-null and of type: " + typeof(Owner).Name);

      Owner owner = (Owner)sourceModel;
      base.Copy(owner, deep, keepIds);
      Description = owner.Description;
    }
  }

  public class OwnerService : ModelOrgEntityService<Owner, IOwnerService>, IOwnerService
  {
    /// <summary>
    /// The parameters come in a different order from the base constructor, so they are reordered
    /// when passed on.
    /// </summary>
    public OwnerService(IRepository repository, IUserSettingsProvider settings, IUserOrgSession userSession, IOrgAuthorizer authorizer,
      ILogger<IOwnerService> logger) : base(repository, authorizer, logger, settings, userSession)
    {
    }
  }
}
