namespace LanbeRix
{
	/// <summary>
	/// The user's saved settings. Unset values read through the Get methods give the defaults.
	/// </summary>
	public class ApplicationSettings
	{
		public string MusicInput { get; set; }
		public string MicInput { get; set; }

		/// <summary>
		/// Music volume, in percent, while the microphone is live.
		/// </summary>
		public int? DuckingLevel { get; set; }

		/// <summary>
		/// MP3 bitrate in kbps.
		/// </summary>
		public int? BroadcastQuality { get; set; }

		public TrackInformationMode TrackInformationMode { get; set; }
		public string TrackInformationFile { get; set; }
		public bool ConnectAutomatically { get; set; }

		public int GetDuckingLevel()
		{
			// Unset means no ducking, as the levels meter reads it.
			return DuckingLevel ?? 100;
		}

		public int GetBroadcastQuality()
		{
			return BroadcastQuality ?? 128;
		}
	}
}
