/*
 * Declares XML export in which model types, collections of types, single models or model
 * collections are added, then written by Export or ExportAll.
 */
using System;
using System.Collections.Generic;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface IXmlExporter : IExporter
	{
		#region Public Methods

		void Add<TModel>() where TModel : ModelBase;
		void Add(Type modelType);
		void Add(IEnumerable<Type> modelTypes);

		void Add<TModel>(TModel model) where TModel : ModelBase;
		void Add<TModel>(IEnumerable<TModel> models) where TModel : ModelBase;
		string ExportAll();

		#endregion
	}
}
