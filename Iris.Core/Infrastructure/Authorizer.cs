/*
 * Checks whether a user may perform an operation on a target by joining the user's role
 * assignments to those roles' permissions, where wildcard target and operation ids match anything.
 * The org on the role assignment is not consulted. The overloads that take models ignore them and
 * run the same check, and CreateException builds the exception that is raised on denial.
 */
using System.Linq;
using Iris.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Core.Infrastructure
{
	public class Authorizer : AuthorizerBase, IAuthorizer
	{
		public Authorizer(IRepository repository, ICurrentUser currentUser)
			: base(repository, currentUser) { }


		public override bool IsAuthorized(int userId, int targetId, int operationId)
		{
			var userRoles = _repository.GetAll<UserOrgRole>();
			var rolePerms = _repository.GetAll<RolePermission>();
			// Each UserOrgRole is paired with every RolePermission whose ParentId equals its
			// RoleId. FirstOrDefault over the projected true gives false when no pair passes the
			// filter.
			var authorized = userRoles.Join(rolePerms, uor => uor.RoleId, rp => rp.ParentId, (uor, rp) => new { uor, rp })
				.Where(x => x.uor.ParentId == userId && (x.rp.TargetId == Target.AllTargetsId || x.rp.TargetId == targetId) 
					&& (x.rp.OperationId == (int)OperationType.All || x.rp.OperationId == operationId))
				.Select(x => true).FirstOrDefault();

			return authorized;
		}

		public override bool IsAuthorized(int userId, int targetId, int operationId, ModelBase model)
		{
			return IsAuthorized(userId, targetId, operationId);
		}


		public override bool IsAuthorized(int userId, int targetId, int operationId, ModelBase modelOrig, ModelBase modelNew)
		{
			return IsAuthorized(userId, targetId, operationId);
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

			return ex;
		}
	}
}
