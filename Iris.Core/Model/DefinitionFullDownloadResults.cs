/*
 * Pairs the download results for resources and positions, and reports a download or an error when
 * either side has one.
 */
namespace Iris.Core.Model
{
	public class DefinitionFullDownloadResults
	{
		// Construction
		public DefinitionFullDownloadResults()
		{
			// Both parts start non-null so the combined flags can read them directly.
			ResourceResults = new DefinitionDownloadResults();
			PositionResults = new DefinitionDownloadResults();
		}

		// Properties
		public DefinitionDownloadResults ResourceResults { get; set; }

		public DefinitionDownloadResults PositionResults { get; set; }

		public bool DownloadExists { get => (ResourceResults.DownloadExists || PositionResults.DownloadExists); }

		public bool ErrorExists { get => (ResourceResults.ErrorExists || PositionResults.ErrorExists); }
	}
}
