/*
 * Base classes for services: the non-generic one carries no state, while
 * InfrastructureService<TLog> keeps a repository, an authorizer and a logger and forwards
 * permission checks and log calls to them. Every Log overload ends in the four-argument one, which
 * adds the authorizer's current user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
    public abstract class InfrastructureService
    {
        protected InfrastructureService()
        {
        }
    }

    public abstract class InfrastructureService<TLog> : InfrastructureService
    {
        protected readonly IRepository _repository;
        protected readonly IAuthorizer _authorizer;
        protected readonly ILogger _logger;

        public InfrastructureService(IRepository repository, IAuthorizer authorizer, ILogger<TLog> logger)
        {
            _repository = repository;
            _authorizer = authorizer;
            _logger = logger;
        }

        protected virtual void AssertPermission(int targetId, int operationId)
        {
            _authorizer.AssertPermission(targetId, operationId);
        }

        protected virtual void AssertPermission(int targetId, int operationId, ModelBase model)
        {
            _authorizer.AssertPermission(targetId, operationId, model);
        }

        protected virtual void AssertPermission(int targetId, int operationId, ModelBase modelOrig, ModelBase modelNew)
        {
            _authorizer.AssertPermission(targetId, operationId, modelOrig, modelNew);
        }

        protected virtual void Log(Exception exception)
        {
            // Uses target id 1 when the caller gives none.
            Log(1, exception);
        }

        protected void Log(int targetId, Exception exception)
        {
            // Messages are ordered innermost first: an exception "A" wrapping "B" yields "B\r\nA",
            // which is logged as one string with event id 2.
            var messages = new List<string>(new string[] { exception.Message });

            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
                messages.Insert(0, exception.Message);
            }

            Log(targetId, 2, null, String.Join("\r\n", messages));
        }

        protected virtual void Log(int eventId, params string[] eventData)
        {
            Log(1, eventId, null, eventData);
        }

        protected void Log<TTarget>(int eventId, params string[] eventData)
            where TTarget : ModelBase, IModelEntity
        {
            // default(TTarget) is null because ModelBase is a class, so Logger records no target
            // keys.
            Log<TTarget>(eventId, default(TTarget), eventData);
        }

        protected void Log<TTarget>(int eventId, TTarget model, params string[] eventData)
            where TTarget : ModelBase, IModelEntity
        {
            // The target id comes from the authorizer for the entity type, not from the model
            // instance.
            var targetId = _authorizer.GetOperationTarget<TTarget>();
            Log(targetId, eventId, model, eventData);
        }

        protected void Log(int targetId, int eventId, ModelBase model, params string[] eventData)
        {
            _logger.Log(_authorizer.CurrentUser.Id, targetId, eventId, model, eventData);
        }
    }

    public abstract class TestInfrastructureService : InfrastructureService
    {
        /// <summary>
        /// A stateless base for tests, with none of the repository, authorizer or logger fields.
        /// </summary>
        protected TestInfrastructureService() : base() { }
    }
}
