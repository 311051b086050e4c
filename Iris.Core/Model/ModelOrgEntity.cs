/*
 * ModelOrg exposes the id of the shared organization. ModelOrgEntity is the base for entities
 * owned by one organization, keyed for uniqueness by OrgId plus Name, and its Copy carries OrgId
 * after the base copy. ModelOrgEntityService adds the user's organization session to the entity
 * service. New models default to the session's current organization. Queries are limited to that
 * organization, or, when there is no current organization, to every organization the authorizer
 * grants read access on.
 */
using Iris.Core.Infrastructure;

using Miroro.Common.Core.Model;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using System.Data.Entity;
using Miroro.Common.Core.Infrastructure;
using System;


namespace Iris.Core.Model
{	
    public static class ModelOrg
    {
        /// <summary>
        /// Models of this organization ("All") are shared with every organization.
        /// </summary>
        public const int SharedOrgId = Org.AllOrgsId;
    }

    [DataContract]
    public abstract class ModelOrgEntity : ModelEntity, IModelOrg
    {
		/// <summary>
		/// OrgId is the first column of the unique IX_OrgId_Name index, so a Name must be unique
		/// within one organization but may repeat in others.
		/// </summary>
		[Column(Order=2), Index, Index("IX_OrgId_Name", Order=1, IsUnique = true), Required]
		[Display(Name = "Organization ID"), DataMember]
		public virtual int OrgId { get; set;}
	
		[JsonIgnore]
		[ForeignKey("OrgId"), Display(Name = "Organization")]
		public virtual Org Org { get; set;}
		
		/// <summary>
		/// Returns an empty string rather than null when Org is not loaded.
		/// </summary>
		[NotMapped, Display(Name = "Organization")]
		public virtual string OrgName { get { return Org == null ? string.Empty : Org.Name; } }


        //Override the Name of the Entity to include the IX_OrgId_Name Unique Index
        /// <summary>
        /// Unique Name of ModelOrg
        /// </summary>
        [Column(Order = 3), Index, Index("IX_OrgId_Name", Order = 2, IsUnique = true)]
        [ViewOptions(Tooltip = "Enter a Valid Organization Name.  The Organization Name is used as an identifier throughout the system and is also the Name that is shared with other IRIS installations.")]
        public override string Name { get; set; }



        /// <summary>
        /// Only OrgId is copied, not the Org navigation property, so a copy refers to its
        /// organization by id alone.
        /// </summary>
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            if (sourceModel == null || !(sourceModel is ModelOrgEntity))
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(ModelOrgEntity).Name);                        
     
            //copy the base model
            var modelOrgEntity = (ModelOrgEntity)sourceModel;
            base.Copy(modelOrgEntity, deep, keepIds);

            //copy current model properties
            OrgId = modelOrgEntity.OrgId;
        }
    }
    #region Service

    public class ModelOrgEntityService<TModel, TLog> : ModelEntityService<TModel, TLog>
        where TModel : ModelOrgEntity, new() 
    {
        /// <summary>
        /// The session is read again on every call, so a change of current organization affects the
        /// next default or query.
        /// </summary>
        protected IUserOrgSession _userSession;

        public ModelOrgEntityService(IRepository repository, IOrgAuthorizer authorizer, ILogger<TLog> logger, IUserSettingsProvider settings, IUserOrgSession userSession)
            : base(repository, authorizer, logger, settings)
        {
            _userSession = userSession;            
        }


        /// <summary>
        /// The base default is returned unchanged when the session has no current organization.
        /// Otherwise both OrgId and Org are set from it.
        /// </summary>
        public override TModel GetDefault(bool isTemplate = false)
        {
            var model = base.GetDefault(isTemplate);

            if (_userSession.CurrentOrg != null)
            {
                model.OrgId = _userSession.CurrentOrg.Id;
                model.Org = _userSession.CurrentOrg;
            }

            return model;
        }



        /// <summary>
        /// With a current organization, read permission is asserted for it and only its rows are
        /// returned. Without one, the results are limited to the organizations the authorizer
        /// allows for reading.
        /// </summary>
        protected override IQueryable<TModel> GetContextEntities()
        {            
            //FILTER BY CURRENT ORG
            if (_userSession.CurrentOrg != null)
            {
                _authorizer.AssertPermission(_targetId, (int)OperationType.Read, _userSession.CurrentOrg);
                return _repository.GetAll<TModel>(m => m.OrgId == _userSession.CurrentOrg.Id);
            }

          
            //FILTER BY ACCESS RIGHTS
            var orgs = ((IOrgAuthorizer)_authorizer).GetOrgs(_targetId, (int)OperationType.Read).Select(o => o.Id); //this filters the quesry implicitly 

            // For example, if read is allowed on organizations 3 and 5, only models with OrgId 3
            // or 5 are returned.
            return _repository.GetAll<TModel>(m => orgs.Contains(m.OrgId));
        }
        
    }

    #endregion
}
