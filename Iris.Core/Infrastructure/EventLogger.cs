/*
 * Binds the shared event logger to this application's User type, leaving the target and log types
 * open and passing construction straight through.
 */
using Iris.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Core.Infrastructure
{
    public class EventLogger<TTarget, TLog> : Miroro.Common.Core.Infrastructure.EventLogger<User, TTarget, TLog>
        where TTarget : ModelEntity
    {
        public EventLogger(IRepository repository, ILogger<TLog> logger) : base(repository, logger) { }
    }
}
