/*
 * Declares file lookup, path resolution, adding and removal, by id or by File model, alongside an
 * exposed base path.
 */
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public interface IFileManager
	{
		#region Properties

		string BasePath { get; }

		#endregion
		#region Public Methods

		File GetFile(int id);
		string GetFilePath(int id);
		string GetFilePath(File file);
		File AddFile(File file);
		File RemoveFile(int id);
		File RemoveFile(File file);

		#endregion
	}
}
