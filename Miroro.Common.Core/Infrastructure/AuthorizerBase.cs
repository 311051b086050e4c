/*
 * Checks whether a user may perform an operation on a target, reducing every request to one of
 * three abstract IsAuthorized overloads keyed by user id, target id and operation id, optionally
 * with one model or an original and new model pair. Overloads that take a type or a generic
 * argument first resolve the target id by looking up the Target row whose Type equals the type's
 * short name. Overloads without a user id read the user from ICurrentUser. When no user is
 * present, they return false or throw. Each AssertPermission variant runs the matching
 * IsAuthorized check and throws the exception built by the subclass's CreateException when it
 * fails.
 */
using Miroro.Common.Core.Model;
using System;
using System.Linq;

namespace Miroro.Common.Core.Infrastructure
{
    public abstract class AuthorizerBase : InfrastructureService, IAuthorizer
    {
        /// <summary>
        /// Within this class the repository serves only the Target lookups done by
        /// GetOperationTarget.
        /// </summary>
        protected readonly IRepository _repository;
        protected readonly ICurrentUser _currentUser;

        public AuthorizerBase(IRepository repository, ICurrentUser currentUser)
        {
            _repository = repository;
            _currentUser = currentUser;
        }

        /// <summary>
        /// Reads through to ICurrentUser on every access and caches nothing, so it may be null when
        /// no user is signed in.
        /// </summary>
        public UserBase CurrentUser => _currentUser.CurrentUser;

        /// <summary>
        /// Type-based overloads resolve the target before any permission check, so a type with no
        /// single matching Target row throws from the lookup rather than returning false.
        /// </summary>
        public bool IsAuthorized<T>(int operationId)
        {
            return IsAuthorized(GetOperationTarget<T>(), operationId);
        }

        /// <summary>
        /// Here the first int is a user id, whereas in the non-generic two-int overload below the
        /// first int is a target id.
        /// </summary>
        public bool IsAuthorized<T>(int userId, int operationId)
        {
            return IsAuthorized(userId, GetOperationTarget<T>(), operationId);
        }

        public bool IsAuthorized(Type targetType, int operationId)
        {
            return IsAuthorized(GetOperationTarget(targetType), operationId);
        }

        public bool IsAuthorized(int userId, Type targetType, int operationId)
        {
            return IsAuthorized(userId, GetOperationTarget(targetType), operationId);
        }

        /// <summary>
        /// With no current user this answers false without consulting the abstract check.
        /// </summary>
        public bool IsAuthorized(int targetId, int operationId)
        {
            if (_currentUser.CurrentUser == null)
                return false;
            return IsAuthorized(_currentUser.CurrentUser.Id, targetId, operationId);
        }

        public bool IsAuthorized(int targetId, int operationId, ModelBase model)
        {
            if (_currentUser.CurrentUser == null)
                return false;
            return IsAuthorized(_currentUser.CurrentUser.Id, targetId, operationId, model);
        }

        public bool IsAuthorized(int targetId, int operationId, ModelBase modelOrig, ModelBase modelNew)
        {
            if (_currentUser.CurrentUser == null)
                return false;
            return IsAuthorized(_currentUser.CurrentUser.Id, targetId, operationId, modelOrig, modelNew);
        }

        /// <summary>
        /// Every IsAuthorized path in this class ends in one of these three hooks, which subclasses
        /// implement.
        /// </summary>
        public abstract bool IsAuthorized(int userId, int targetId, int operationId);

        public abstract bool IsAuthorized(int userId, int targetId, int operationId, ModelBase model);

        public abstract bool IsAuthorized(int userId, int targetId, int operationId, ModelBase modelOrig, ModelBase modelNew);

        public void AssertPermission<T>(int operationId)
        {
            AssertPermission(GetOperationTarget<T>(), operationId);
        }

        public void AssertPermission<T>(int userId, int operationId)
        {
            AssertPermission(userId, GetOperationTarget<T>(), operationId);
        }

        public void AssertPermission(Type targetType, int operationId)
        {
            AssertPermission(GetOperationTarget(targetType), operationId);
        }

        public void AssertPermission(int userId, Type targetType, int operationId)
        {
            AssertPermission(userId, GetOperationTarget(targetType), operationId);
        }

        /// <summary>
        /// With no current user the exception is built with a null user id, so CreateException
        /// implementations must accept null.
        /// </summary>
        public void AssertPermission(int targetId, int operationId)
        {
            if (_currentUser.CurrentUser == null)
                throw CreateException(null, targetId, operationId);
            AssertPermission(_currentUser.CurrentUser.Id, targetId, operationId);
        }

        /// <summary>
        /// Permission is asserted purely in terms of IsAuthorized, so a subclass changes both by
        /// overriding the abstract check alone.
        /// </summary>
        public void AssertPermission(int userId, int targetId, int operationId)
        {
            if (!IsAuthorized(userId, targetId, operationId))
                throw CreateException(userId, targetId, operationId);
        }

        public void AssertPermission(int targetId, int operationId, ModelBase model)
        {
            if (_currentUser.CurrentUser == null)
                throw CreateException(null, targetId, operationId, model);
            AssertPermission(_currentUser.CurrentUser.Id, targetId, operationId, model);
        }

        public void AssertPermission(int userId, int targetId, int operationId, ModelBase model)
        {
            if (!IsAuthorized(userId, targetId, operationId, model))
                throw CreateException(userId, targetId, operationId, model);
        }

        public void AssertPermission(int targetId, int operationId, ModelBase modelOrig, ModelBase modelNew)
        {
            if (_currentUser.CurrentUser == null)
                throw CreateException(null, targetId, operationId, modelOrig, modelNew);
            AssertPermission(_currentUser.CurrentUser.Id, targetId, operationId, modelOrig, modelNew);
        }

        public void AssertPermission(int userId, int targetId, int operationId, ModelBase modelOrig, ModelBase modelNew)
        {
            if (!IsAuthorized(userId, targetId, operationId, modelOrig, modelNew))
                throw CreateException(userId, targetId, operationId, modelOrig, modelNew);
        }

        public int GetOperationTarget<T>()
        {
            return GetOperationTarget(typeof(T), _repository);
        }

        public int GetOperationTarget(Type type)
        {
            return GetOperationTarget(type, _repository);
        }

        public static int GetOperationTarget<T>(IRepository repository)
        {
            return GetOperationTarget(typeof(T), repository);
        }

        /// <summary>
        /// Matching uses type.Name, not the full name, so typeof(Invoice) looks up Type ==
        /// "Invoice" and same-named types in different namespaces share one Target. Single throws
        /// when zero or several Target rows match.
        /// </summary>
        public static int GetOperationTarget(Type type, IRepository repository)
        {
            var typeName = type.Name;
            return repository.GetAll<Target>(m => m.Type == typeName).Single().Id;
        }

        /// <summary>
        /// userId is null when the assertion failed because no current user exists; modelOrig and
        /// modelNew are passed only by the model-aware overloads.
        /// </summary>
        protected abstract UnauthorizedExceptionBase CreateException(int? userId, int targetId, int operationId, ModelBase modelOrig = null, ModelBase modelNew = null);
    }
}
