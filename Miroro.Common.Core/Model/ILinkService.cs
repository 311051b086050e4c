/*
 * Declares a model holding a Links collection, and a service exposing a child service for join
 * records between a model and a Link.
 */
using System.Collections.Generic;

namespace Miroro.Common.Core.Model
{
	public interface ILinks<TLink>
	{
		#region Properties

		ICollection<TLink> Links { get; set; }

		#endregion
	}

	public interface ILinkService<TModel, TLink>
		where TModel : ModelBase, IModelEntity
		where TLink : ModelChildJoin<TModel, Link>, new()
	{
		#region Properties

		IModelChildService<TModel, TLink> Link { get; }

		#endregion
	}
}
