/*
 * Declares permission checks for the current user or for a given user id, against an operation id
 * and a target. The target is given by generic type, by Type, by target id, by target id plus one
 * model, or by target id plus an original and a new model. Each IsAuthorized overload returns a
 * boolean, and each AssertPermission overload has the same parameters as one of them but returns
 * nothing. GetOperationTarget maps a type, generic or passed in, to an int target.
 */
using System;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface IAuthorizer
	{
		UserBase CurrentUser { get; }

		#region Public Methods

		bool IsAuthorized<T>(int operationId);
		bool IsAuthorized<T>(int userId, int operationId);
		bool IsAuthorized(Type targetType, int operationId);
		bool IsAuthorized(int userId, Type targetType, int operationId);
		bool IsAuthorized(int targetId, int operationId);
		bool IsAuthorized(int userId, int targetId, int operationId);
		bool IsAuthorized(int targetId, int operationId, ModelBase model);
		bool IsAuthorized(int userId, int targetId, int operationId, ModelBase model);
		bool IsAuthorized(int targetId, int operationId, ModelBase modelOrig, ModelBase modelNew);
		bool IsAuthorized(int userId, int targetId, int operationId, ModelBase modelOrig, ModelBase modelNew);
		void AssertPermission<T>(int operationId);
		void AssertPermission<T>(int userId, int operationId);
		void AssertPermission(Type targetType, int operationId);
		void AssertPermission(int userId, Type targetType, int operationId);
		void AssertPermission(int targetId, int operationId);
		void AssertPermission(int userId, int targetId, int operationId);
		void AssertPermission(int targetId, int operationId, ModelBase model);
		void AssertPermission(int userId, int targetId, int operationId, ModelBase model);
		void AssertPermission(int targetId, int operationId, ModelBase modelOrig, ModelBase modelNew);
		void AssertPermission(int userId, int targetId, int operationId, ModelBase modelOrig, ModelBase modelNew);
		int GetOperationTarget<T>();
		int GetOperationTarget(Type type);

		#endregion
	}
}
