using System;
using System.Linq;

using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	/// <summary>
	/// Generic matcher that finds a match based on a common name and parent.
	/// </summary>
	public class ModelChildEntityMatcher<TModel> : ModelEntityMatcher<TModel> where TModel : ModelBase, IModelChildEntity
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repository"></param>
		public ModelChildEntityMatcher(IRepository repository) : base(repository) { }

		/// <summary>
		/// Find a match in the existing model collection.
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		public override TModel GetMatch(TModel model)
		{
			// Names need only be unique within one parent. Returns null when nothing matches, and
			// throws if two siblings share a name ignoring case.
			return _repository.GetAll<TModel>().Where(m => m.ParentId == model.ParentId 
				&& m.Name.Equals(model.Name, StringComparison.OrdinalIgnoreCase)).SingleOrDefault();
		}
	}
}
