/*
 * Declares finding a match for one model, testing whether a match exists, and comparing two models
 * for a partial or full match.
 */
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface IModelMatcher<TModel>
		where TModel : ModelBase
	{
		TModel GetMatch(TModel model);
		bool MatchExists(TModel model);
		bool IsPartialMatch(TModel modelA, TModel modelB);
		bool IsFullMatch(TModel modelA, TModel modelB);
	}
}
