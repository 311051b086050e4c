/*
 * Role service that hides and locks reserved roles. The constructor creates a permission
 * sub-service over the same repository and hooks role update and remove, plus permission add,
 * update and remove, to ProtectReservedRoles, which throws for a reserved role. GetContextEntities
 * leaves reserved roles out of the service's base query. GetTargets lists permission targets minus
 * a fixed set of types.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Iris.Core.Model
{
    public class RoleService : ModelEntityService<Role, IRoleService>, IRoleService
    {
        public RolePermissionSubService Permission { get; protected set; }

        public RoleService(IRepository repository, IAuthorizer authorizer,
            ILogger<IRoleService> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
           Permission = new RolePermissionSubService(repository, authorizer, logger, settings);

           // The check uses OriginalModel, the stored state, so an update that clears IsReserved
           // on a reserved role is still rejected.
           Updating += (sender, e) => this.ProtectReservedRoles(e.OriginalModel);

           Removing += (sender, e) => this.ProtectReservedRoles(e.Model);

           // Permission events only carry the role's id in ParentId, so these handlers use the
           // overload that loads the role first.
           Permission.Adding += (sender, e) => this.ProtectReservedRoles(e.Model.ParentId);

           Permission.Updating += (sender, e) => this.ProtectReservedRoles(e.OriginalModel.ParentId);

           Permission.Removing += (sender, e) => this.ProtectReservedRoles(e.Model.ParentId);
        }

        /// <summary>
        /// Target.Type is compared with short class names from Type.Name, without namespaces. A
        /// target whose Type matches any listed name is dropped, and the rest are ordered by Name.
        /// </summary>
        public IEnumerable<Target> GetTargets()
        {
            var excludedTypes = new[] {
                typeof(ActionPermission).Name,
                typeof(Event).Name,
                typeof(EventType).Name,
                typeof(File).Name,
                typeof(Image).Name,
                typeof(Link).Name,
                typeof(Log).Name,
                typeof(MimeType).Name,
                typeof(Operation).Name,
                typeof(Target).Name,
                typeof(Belrelin.Core.Model.DefinitionStatus).Name,
                typeof(Belrelin.Core.Model.MissionArea).Name,
                typeof(Iris.Hub.Core.Model.MetricType).Name,
                typeof(ContactType).Name,
                typeof(PhoneType).Name,
                typeof(ResetQuestion).Name,
                typeof(AssetStatus).Name,
				typeof(SystemSetting).Name,
                typeof(ScheduledTask).Name
            };
            
            return _repository.GetAll<Target>()
                .Where(t => !excludedTypes.Contains(t.Type))
                .OrderBy(t => t.Name);
        }

        #region Overrides
        protected override IQueryable<Role> GetContextEntities()
        {
            return base.GetContextEntities()
                .Where(r => !r.IsReserved);
        }
        #endregion

        #region Helper Functions
        /// <summary>
        /// Loads the role by id from the repository, then applies the same reserved check.
        /// </summary>
        private void ProtectReservedRoles(int roleId)
        {
            this.ProtectReservedRoles(_repository.Get<Role>(roleId));
        }

        /// <summary>
        /// Non-reserved roles pass silently; a reserved one causes a plain Exception with a fixed
        /// message.
        /// </summary>
        private void ProtectReservedRoles(Role role)
        {
            if(role.IsReserved)
                throw new Exception("This is a system-reserved role that is immutable.");
        }
        #endregion
    }
}
