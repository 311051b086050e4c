/*
 * Manages organizations on top of the generic entity service and treats the organization with id 1
 * as a fixed placeholder: updating or removing it throws, and it is filtered out of the entities
 * the service works over. Each successful add, update or remove is followed by a refresh of the
 * user's org session so the session reflects the change. Removal first points any user setting
 * that selected the doomed org back to id 1, and only then deletes the org. As an import handler,
 * it swaps any imported organization for the session's current one.
 */
using Iris.Core.Infrastructure;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Iris.Core.Model
{
	public class OrgService
		: ModelEntityService<Org, IOrgService>, IOrgService, IImportHandler
	{
		private readonly IUserOrgSession _userSession;
		private readonly IOrgAuthorizer _orgAuthorizer;

		public OrgService(IRepository repository, IAuthorizer authorizer, IOrgAuthorizer orgAuthorizer, ILogger<IOrgService> logger, IUserSettingsProvider settings, IUserOrgSession userSession)
			: base(repository, authorizer, logger, settings)
		{
			this._userSession = userSession;
			_orgAuthorizer = orgAuthorizer;
		}

		public override Org Add(Org model)
		{
			// The session refresh runs only after base.Add returns, so an add that throws leaves
			// the session as it was.
			model = base.Add(model);
			_userSession.Refresh();
			return model;
		}

		public override Org Update(Org model)
		{
			// The id 1 check comes before base.Update, so nothing is written for the placeholder.
			if (model.Id == 1)
			{
				throw new Exception("'All Organizations' is a system-reserved organization that is immutable.");
			}
			model = base.Update(model);
			_userSession.Refresh();
			return model;
		}

		public override Org Remove(int id)
		{
			if (id == 1)
			{
				throw new Exception("'All Organizations' is a system-reserved organization that is immutable.");
			}
			// Throws when no org other than id 1 and the target would remain; with orgs 1 and 5,
			// removing 5 throws, while with orgs 1, 5 and 7 it proceeds.
			if (!(_repository.GetAll<Org>().Where(o => o.Id != id && o.Id != 1).Select(o => true)).Any())
			{
				throw new Exception("At least one organization must exist.");
			}

			// Need to select first because we are modifying matched settings.
			var settings = _repository.GetAll<UserSetting>().Where(us => us.Name.Equals(CustomSettings.OrgId.ToString(), StringComparison.OrdinalIgnoreCase) && us.Value == id.ToString());
			// Settings are matched by name case-insensitively and by the exact stringified id;
			// every match is reset to "1" and saved once, before base.Remove runs.
			if (settings.Any())
			{
				foreach (var setting in settings)
				{
					setting.Value = 1.ToString();
					_repository.UpdatePartial(setting).Set(m => m.Value).Update();
				}
				_repository.Save();
			}

			var org = base.Remove(id);
			_userSession.Refresh();
			return org;
		}

		#region AssetService methods

		public ModelBase Import(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, ModelBase model)
		{
			if (model == null || !(model is Org))
			{
				throw new System.InvalidCastException("Model was expected to be non-null and of type: " + typeof(Org).Name);
			}
			var org = (Org)model;
			modelTypeMeta.Results.InfoMessages.Add("Substituted imported organization \"" + org.Name + "\" with current organization \"" + _userSession.CurrentOrg.Name + "\"");
			// Hands the imported org id together with the current org's id to the metadata, so the
			// import uses the current organization in place of the imported one.
			modelTypeMeta.ReuseSkipChildren(org.Id, _userSession.CurrentOrg.Id);
			return org;
		}

		public IEnumerable<UserOrgRole> GetUserRoles(int id)
		{
			// GetSafe and the read check run immediately; the returned query is deferred. It
			// yields roles in this org and in Org.AllOrgsId, skips the "public" user, and is
			// ordered by user name then role name.
			var org = GetSafe(id);
			AssertPermission<Org>((int)OperationType.Read, org);

			return
				from uor in _repository.GetAll<UserOrgRole>()
				where !uor.Parent.Username.Equals("public", StringComparison.OrdinalIgnoreCase) && (uor.OrgId == Org.AllOrgsId || uor.OrgId == id)
				orderby uor.Parent.Name, uor.Role.Name
				select uor;
		}
		#endregion

		// Note that Org overrides this to exclude All Orgs placeholder.
		protected override IQueryable<Org> GetContextEntities()
		{
			return base.GetContextEntities().Where(m => !(m.Id == 1));
		}
	}
}
