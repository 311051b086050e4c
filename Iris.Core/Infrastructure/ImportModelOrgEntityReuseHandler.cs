/*
 * Restricts the import reuse handler to ModelOrgEntity models and passes the repository,
 * authorizer, matcher, distinctor and the full-match and add-if-missing flags to the base
 * unchanged.
 */
using Iris.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Core.Infrastructure
{
	public class ImportModelOrgEntityReuseHandler<TModel> : ImportModelEntityReuseHandler<TModel>
		where TModel : ModelOrgEntity
	{
		public ImportModelOrgEntityReuseHandler(IRepository repository, IAuthorizer authorizer, 
			IModelMatcher<TModel> matcher, IModelDistinctor<TModel> distinctor, 
			bool requireFullMatch, bool addIfMissing)
			: base(repository, authorizer, matcher, distinctor, requireFullMatch, addIfMissing) { }
	}
}
