/*
 * Org-aware authorizer: a permission counts only when the user's role assignment is in the
 * requested org or in the all-orgs wildcard. The org comes from the model when it implements
 * IModelOrg, else from the optional session's current org, else org id 1. It also lists the orgs a
 * user can reach, either overall or for one target and operation, and attaches org details to
 * denial exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using Iris.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Core.Infrastructure
{
	public class OrgAuthorizer : AuthorizerBase, IOrgAuthorizer, IAuthorizer
	{
		/// <summary>
		/// Null when the two-argument constructor is used; org lookups then fall back to id 1.
		/// </summary>
		private readonly IUserOrgSession _userSession;


		public OrgAuthorizer(IRepository repository, ICurrentUser currentUser, IUserOrgSession userSession)
			: base(repository, currentUser) { _userSession = userSession; }


		public OrgAuthorizer(IRepository repository, ICurrentUser currentUser) : base(repository, currentUser)
		{ _userSession = null; }




		public override bool IsAuthorized(int userId, int targetId, int operationId)
		{
			var orgId = _userSession != null ? _userSession.CurrentOrg.Id : 1;
			return IsAuthorized(userId, targetId, operationId, orgId);
		}


		public override bool IsAuthorized(int userId, int targetId, int operationId, ModelBase model)
		{
			return IsAuthorized(userId, targetId, operationId, GetOrgId(model));
		}


		public override bool IsAuthorized(int userId, int targetId, int operationId, ModelBase modelOrig, ModelBase modelNew)
		{
			var origOrgId = GetOrgId(modelOrig);
			var newOrgId = GetOrgId(modelNew);
			// The user must hold the permission in the original org. When the model moves to
			// another org, the new org must also pass, so a move from org 3 to org 5 needs both
			// checks.
			return IsAuthorized(userId, targetId, operationId, origOrgId) && 
				(newOrgId == origOrgId || IsAuthorized(userId, targetId, operationId, newOrgId));
		}

		public bool IsAuthorized(int userId, int targetId, int operationId, int orgId)
		{
			var userRoles = _repository.GetAll<UserOrgRole>();
			var rolePerms = _repository.GetAll<RolePermission>();
			// Uses the same join as the org-less check, with an added org filter on the role
			// assignment. No matching pair yields false.
			var authorized = userRoles.Join(rolePerms, uor => uor.RoleId, rp => rp.ParentId, (uor, rp) => new { uor, rp })
				.Where(x => x.uor.ParentId == userId && (x.uor.OrgId == Org.AllOrgsId || x.uor.OrgId == orgId)
					&& (x.rp.TargetId == Target.AllTargetsId || x.rp.TargetId == targetId) 
					&& (x.rp.OperationId == (int)OperationType.All || x.rp.OperationId == operationId))
				.Select(x => true).FirstOrDefault();

			return authorized;
		}


		public void AssertPermission(int userId, int targetId, int operationId, int orgId)
		{
			// The thrown exception carries the checked org in OrgOriginal.
			if (!IsAuthorized(userId, targetId, operationId, orgId))
				throw CreateException(userId, targetId, operationId, orgId);			
		}


		public IEnumerable<Org> GetOrgs()
		{
			return _currentUser.CurrentUser != null ? GetOrgs(_currentUser.CurrentUser.Id) : Enumerable.Empty<Org>();
		}


		public IEnumerable<Org> GetOrgs(int userId)
		{
			var orgs = _repository.GetAll<UserOrgRole>()
				.Where(uor => uor.ParentId == userId)
				.OrderBy(uor => uor.Org.Name)
				.Select(uor => uor.Org);

			// Holding any role in org 1 replaces the list with every org except 1, ordered by
			// name.
			if (orgs.Any(o => o.Id == 1))
			{
				orgs = _repository.GetAll<Org>()
					.Where(o => o.Id != 1)
					.OrderBy(o => o.Name);
			}


			return orgs;
		}


		public IEnumerable<Org> GetOrgs<T>(int operationId)
		{
			return GetOrgs(GetOperationTarget<T>(), operationId);
		}


		public IEnumerable<Org> GetOrgs<T>(int userId, int operationId)
		{
			return GetOrgs(userId, GetOperationTarget<T>(), operationId);
		}


		public IEnumerable<Org> GetOrgs(int targetId, int operationId)
		{
			return _currentUser.CurrentUser != null ? GetOrgs(_currentUser.CurrentUser.Id, targetId, operationId) : Enumerable.Empty<Org>();
		}


		/// <summary>
		/// Returns the orgs of the user's role assignments whose roles grant the target and
		/// operation, directly or by wildcard, ordered by org name. The same org-1 expansion as
		/// above applies.
		/// </summary>
		public IEnumerable<Org> GetOrgs(int userId, int targetId, int operationId)
		{
			var userRoles = _repository.GetAll<UserOrgRole>();
			var rolePerms = _repository.GetAll<RolePermission>();

			var orgs = userRoles.Join(rolePerms, uor => uor.RoleId, rp => rp.ParentId, (uor, rp) => new { uor, rp })
				.Where(x => x.uor.ParentId == userId && (x.rp.TargetId == Target.AllTargetsId || x.rp.TargetId == targetId)
					&& (x.rp.OperationId == (int)OperationType.All || x.rp.OperationId == operationId))
					.OrderBy(x => x.uor.Org.Name)
				.Select(x => x.uor.Org);

			if (orgs.Any(o => o.Id == 1))
			{
				orgs = _repository.GetAll<Org>()
					.Where(o => o.Id != 1)
					.OrderBy(o => o.Name);
			}


			return orgs;
		}


		protected override UnauthorizedExceptionBase CreateException(int? userId, int targetId, int operationId, 
			ModelBase modelOrig = null, ModelBase modelNew = null)
		{
			var ex = new UnauthorizedException
			{
				User = userId != null ? _repository.Get<User>(userId) : null,
				Target = _repository.Get<Target>(targetId),
				Operation = _repository.Get<Operation>(operationId),
				ModelOriginal = modelOrig,
				ModelNew = modelNew
			};
			UnauthorizedException rex = ex;

			// Org details are filled only when the original model is an org entity. OrgUpdated
			// stays null when there is no new model, and GetOrgId's fallbacks apply to either
			// model.
			var orgMOrig = modelOrig as ModelOrgEntity;
			if (orgMOrig != null)
			{
				rex.OrgOriginal = modelOrig != null ? _repository.Get<Org>(GetOrgId(modelOrig)) : null;
				rex.OrgUpdated = modelNew != null ? _repository.Get<Org>(GetOrgId(modelNew)) : null;
			}


			return ex;
		}


		private int GetOrgId(ModelBase model)
		{
			if (model != null && model is IModelOrg)
				return ((IModelOrg)model).OrgId;
			if (_userSession != null)
				return _userSession.CurrentOrg.Id;
			return 1;
		}


		private UnauthorizedExceptionBase CreateException(int? userId, int targetId, int operationId, int orgId)
		{
			// The override is called without models, so OrgOriginal is set only here, from the
			// given org id.
			var ex = (UnauthorizedException)CreateException(userId, targetId, operationId);
			ex.OrgOriginal = _repository.Get<Org>(orgId);
			return ex;
		}
	}
}
