/*
 * Declares an operation that changes a model so that it becomes distinct.
 */
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface IModelDistinctor<TModel>
		where TModel : ModelBase
	{
		void MakeDistinct(TModel model);
	}
}
