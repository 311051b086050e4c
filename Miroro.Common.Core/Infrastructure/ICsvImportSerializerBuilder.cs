/*
 * Declares a builder that yields the CSV import serializers for one model type.
 */
using System.Collections.Generic;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface ICsvImportSerializerBuilder<TModel> where TModel : ModelBase
	{
		IEnumerable<CsvImportSerializer> Build();
	}
}
