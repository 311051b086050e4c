/*
 * Declares CSV export built from typed columns and model rows. A column builder derives columns
 * from a set of models. The exporter accepts columns, either as a header with a string selector or
 * as column objects, and rows one at a time or in bulk. The inherited Export then produces the
 * output string.
 */
using System;
using System.Collections.Generic;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface ICsvExportColumnBuilder<TModel> where TModel : ModelBase
	{
		IEnumerable<CsvExportColumn<TModel>> Build(IEnumerable<TModel> models);
	}

	public interface ICsvExporter<TModel> : IExporter
		where TModel : ModelBase
	{
		#region Public Methods

		void AddColumn(string header, Func<TModel, string> selector);
		void AddColumn(CsvExportColumn<TModel> column);
		void AddColumns(IEnumerable<CsvExportColumn<TModel>> columns);

		void AddRows(IEnumerable<TModel> models);
		void AddRow(TModel model);

		#endregion
	}
}
