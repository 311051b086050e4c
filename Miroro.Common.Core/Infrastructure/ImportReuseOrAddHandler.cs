/*
 * Reuse handler preset to require a full match and to add the incoming model when no suitable
 * existing one is found, optionally with a given matcher and distinctor.
 */
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
    public class ImportReuseOrAddHandler<TModel> : ImportReuseHandler<TModel> where TModel : ModelBase
    {
        public ImportReuseOrAddHandler(IRepository repository, IAuthorizer authorizer)
            : base(repository, authorizer, true, true)
        {
        }

        public ImportReuseOrAddHandler(IRepository repository, IAuthorizer authorizer, IModelMatcher<TModel> matcher, IModelDistinctor<TModel> distinctor)
            : base(repository, authorizer, matcher, distinctor, true, true)
        {
        }
    }
}
