/*
 * Declares a model holding a Files collection, and a service exposing a child service for join
 * records between a model and a File.
 */
using System.Collections.Generic;

namespace Miroro.Common.Core.Model
{
	public interface IFiles<TFile>
	{
		#region Properties

		ICollection<TFile> Files { get; set; }

		#endregion
	}

	public interface IFileService<TModel, TFile>
		where TModel : ModelBase, IModelEntity
		where TFile : ModelChildJoin<TModel, File>, new()
	{
		#region Properties

		IModelChildService<TModel, TFile> File { get; }

		#endregion
	}
}
