/*
 * Wired like the full-match variant, but it passes false for requireFullMatch so partial matches
 * are accepted, while missing models are still added. The short constructor builds the default
 * org-entity matcher and the Name-based generator.
 */
using Iris.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Core.Infrastructure
{
	public class ImportModelOrgEntityReusePartialOrAddHandler<TModel> : ImportModelOrgEntityReuseHandler<TModel>
		where TModel : ModelOrgEntity
	{
		public ImportModelOrgEntityReusePartialOrAddHandler(IRepository repository, IAuthorizer authorizer)
			: this(repository, authorizer, new ModelOrgEntityMatcher<TModel>(repository),
				new ModelNameGenerator<TModel>(new ModelOrgEntityMatcher<TModel>(repository), m => m.Name)) { }

		public ImportModelOrgEntityReusePartialOrAddHandler(IRepository repository, IAuthorizer authorizer, 
			IModelMatcher<TModel> matcher, IModelDistinctor<TModel> distinctor)
			: base(repository, authorizer, matcher, distinctor, false, true)
		{ }
	}
}
