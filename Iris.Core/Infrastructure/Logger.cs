/*
 * Binds the shared generic logger to this application's User type, passing the repository through.
 */
using Miroro.Common.Core.Infrastructure;
using Iris.Core.Model;

namespace Iris.Core.Infrastructure
{
    public class Logger<T> : Miroro.Common.Core.Infrastructure.Logger<User, T>
    {
        public Logger(IRepository repository)
            : base(repository)
        {

        }
    }
}
