/*
 * Matches entity models by name: GetMatch asks the repository for an entity with the model's name,
 * and two non-null models partially match when their names are equal ignoring case.
 */
using System;

using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{

	public class ModelEntityMatcher<TModel> : ModelMatcher<TModel> where TModel : ModelBase, IModelEntity
	{
		public ModelEntityMatcher(IRepository repository) : base(repository) { }

		public override TModel GetMatch(TModel model)
		{
			return _repository.GetByName<TModel>(model.Name);
		}

		public override bool IsPartialMatch(TModel modelA, TModel modelB)
		{
			return modelA != null && modelB != null && modelA.Name.Equals(modelB.Name, StringComparison.OrdinalIgnoreCase);
		}
	}
}
