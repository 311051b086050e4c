using System;
using System.Linq;
using Iris.Core.Model;
using Miroro.Common.Core.Infrastructure;

namespace Iris.Core.Infrastructure
{
	/// <summary>
	/// Matcher that finds a match based on a common name within the same organization.
	/// </summary>
	public class ModelOrgEntityMatcher<TModel> : ModelEntityMatcher<TModel> where TModel : ModelOrgEntity
	{
		public ModelOrgEntityMatcher(IRepository repository) : base(repository) { }

		public override TModel GetMatch(TModel model)
		{
			// Matches within the same OrgId by name, ignoring case; SingleOrDefault returns null
			// when none match and throws when several do.
			return _repository.GetAll<TModel>().Where(m => m.OrgId == model.OrgId
				&& m.Name.Equals(model.Name, StringComparison.OrdinalIgnoreCase)).SingleOrDefault();
		}
	}
}
