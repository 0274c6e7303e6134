/*
 * Result of reading track information: Active is false when file mode is off, and then Content
 * stays null.
 */
namespace LanbeRix.Streaming
{
	public class TrackInformationFromFile
	{
		public bool Active { get; set; }
		public string Content { get; set; }
	}
}
