/*
 * Reads the track title from the first line of the configured file when the settings select file
 * mode. Otherwise it returns an inactive result with no content.
 */
using System.IO;
using PlayIt.Common;

namespace LanbeRix.Streaming
{
	internal class TrackInformationFromFileProvider : ITrackInformationFromFileProvider
	{
		private readonly ISettingsProvider<ApplicationSettings> m_settingsProvider;

		public TrackInformationFromFileProvider(ISettingsProvider<ApplicationSettings> settingsProvider)
		{
			m_settingsProvider = settingsProvider;
		}

		public TrackInformationFromFile Get()
		{
			var settings = m_settingsProvider.GetSettings();

			if (settings.TrackInformationMode == TrackInformationMode.FromFile)
			{
				string contents;
				// Any failure, such as a missing file, gives an empty title. An empty file also
				// lands in the catch, because ReadLine returns null and line.Length then throws.
				try
				{
					using (var sr = new StreamReader(settings.TrackInformationFile))
					{
						var line = sr.ReadLine();
						// A line longer than the metadata limit is dropped entirely rather than
						// cut short.
						contents = line.Length <= Env.MaxMetadataLength ? line : "";
					}
				}
				catch
				{
					contents = "";
				}

				return new TrackInformationFromFile
				{
					Active = true,
					Content = contents,
				};
			}

			return new TrackInformationFromFile
			{
				Active = false
			};
		}
	}
}
