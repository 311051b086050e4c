/*
 * Declares import from a file path, with a flag for persisting changes, returning ImportResults.
 * The CSV and XML interfaces add no members.
 */
namespace Miroro.Common.Core.Infrastructure
{
	public interface IImporter
	{
		#region Public Methods

		ImportResults Import(string filePath, bool persistChanges);

		#endregion
	}

	public interface ICsvImporter : IImporter
	{
	}

	public interface ICsvImporter<TModel> : ICsvImporter
	{
	}

	public interface IXmlImporter : IImporter
	{
	}
}
