/*
 * Declares export of gathered content as a single string.
 */
namespace Miroro.Common.Core.Infrastructure
{
	public interface IExporter
	{
		#region Public Methods

		string Export();

		#endregion
	}
}
