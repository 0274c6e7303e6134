// Stand-in for the PlayIt framework: a request to let the user pick a file.
using System.ComponentModel;

namespace PlayIt.Common.UI.Models
{
	/// <summary>
	/// The handler shows a file dialog seeded from these (Filter in file-dialog syntax), writes the
	/// chosen path to FilePath, or sets Cancel.
	/// </summary>
	public class ChooseFileEventArgs : CancelEventArgs
	{
		public string FilePath { get; set; }
		public string Title { get; set; }
		public string Filter { get; set; }
	}
}
