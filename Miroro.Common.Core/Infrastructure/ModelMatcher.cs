using System;

using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	/// <summary>
	/// Base class for matching two model objects.
	/// TModel is the model type to be matched.
	/// </summary>
	public class ModelMatcher<TModel> : IModelMatcher<TModel> where TModel : ModelBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		public ModelMatcher(IRepository repository)
		{
			_repository = repository;
		}

		protected readonly IRepository _repository;

		/// <summary>
		/// Find a match in a collection.
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		public virtual TModel GetMatch(TModel model)
		{
			// The default match is by key values. Subclasses override this to match by name.
			return _repository.Get<TModel>(model.GetKeyValues());
		}

		/// <summary>
		/// Checks the collection for a match
		/// to the model.
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		public virtual bool MatchExists(TModel model)
		{
			// Calls the virtual GetMatch, so an override there changes this result too.
			return GetMatch(model) != null;
		}

		/// <summary>
		/// Compare two models for a partial match.
		/// </summary>
		/// <param name="modelA"></param>
		/// <param name="modelB"></param>
		public virtual bool IsPartialMatch(TModel modelA, TModel modelB)
		{
			// A null on either side is never a match, even when both are null.
			return modelA != null && modelB != null && modelA.Equals(modelB);
		}

		/// <summary>
		/// Compare two models for a full match (all properties).
		/// </summary>
		/// <param name="modelA"></param>
		/// <param name="modelB"></param>
		public virtual bool IsFullMatch(TModel modelA, TModel modelB)
		{
			// The partial match is checked first, and short-circuiting keeps EqualsValues from
			// being called on a null modelA.
			return IsPartialMatch(modelA, modelB) && modelA.EqualsValues(modelB);
		}
	}
}
