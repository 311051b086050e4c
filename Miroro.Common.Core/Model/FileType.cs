/*
 * Classifies files by kind, with Description attributes giving display names for two values.
 */
using System.ComponentModel;

namespace Miroro.Common.Core.Model
{
	public enum FileType
	{
		Unknown = 0,
		Text = 1,
		Image = 2,
		[Description("PDF")] Pdf = 3,
		[Description("Microsoft Word")] Word = 4,
		Executable = 5,
		Other = 6
	}
}
