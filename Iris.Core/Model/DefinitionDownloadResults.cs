/*
 * Carries the outcome of a definition download: counts, collected exceptions and two derived
 * flags, with subclasses adding the downloaded headers or typed DTOs.
 */
using Belrelin.Core.Api.V2;
using System.Linq;
using System.Collections.Generic;

namespace Iris.Core.Model
{
	public class DefinitionDownloadResults
	{
		// Construction
		public DefinitionDownloadResults()
		{
			Counts = new DefinitionCounts();
			// Both start non-null so the derived flags can be read on a fresh instance.
			Errors = new List<System.Exception>();
		}

		// Properties
		public DefinitionCounts Counts { get; set; }

		public IList<System.Exception> Errors { get; set; }

		public bool DownloadExists { get => Counts.DownloadExists; }

		public bool ErrorExists { get => Errors.Count > 0; }
	}

	public class DefinitionHeaderDownloadResults : DefinitionDownloadResults
	{
		// Construction
		public DefinitionHeaderDownloadResults()
		{
			Headers = Enumerable.Empty<DefinitionHeader>();
		}

		// Properties
		public IEnumerable<DefinitionHeader> Headers { get; set; }
	}

	/// <summary>
	/// Unlike Headers, Definitions has no initializer and stays null until assigned.
	/// </summary>
	public class DefinitionDtoDownloadResults<TDefDto> : DefinitionDownloadResults where TDefDto : DefinitionDto
	{
		// Properties
		public IEnumerable<TDefDto> Definitions { get; set; }
	}
}
