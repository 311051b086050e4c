/*
 * Declares a per-model import hook and a builder returning a map between types.
 */
using System.Collections.Generic;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	/// <summary>
	/// Actions an import can choose for a model: add it, reuse or remove it, skip it, or reuse or
	/// remove it while skipping its children.
	/// </summary>
	public enum ImportModelAction
	{
		None,
		Add,
		Reuse,
		ReuseSkipChildren,
		RemoveSkipChildren,
		Skip
	}

	public interface IImportHandler
	{
		ModelBase Import(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, ModelBase model);
	}

	public interface IImportHandlerBuilder
	{
		#region Public Methods

		IDictionary<System.Type, System.Type> Build();

		#endregion
	}
}
