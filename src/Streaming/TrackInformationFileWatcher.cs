/*
 * Polls the track information provider every 500 ms and passes the content to the stream service
 * only when it differs from the previous poll. A change to null, which is what the provider gives
 * when file mode is off, is passed on too. The last content is kept in a static field shared by
 * every Start call.
 */
using PlayIt.Interfaces;

namespace LanbeRix.Streaming
{
	internal static class TrackInformationFileWatcher
	{
		private static string s_oldContent;

		public static void Start(ITrackInformationFromFileProvider trackInformationFromFileProvider, IStreamService sessionStreamService, IPeriodicTaskRunnerFactory periodicTaskRunnerFactory)
		{
			periodicTaskRunnerFactory.Create(500, "FileWatcher")
				.Start(() =>
				{
					var newContent = trackInformationFromFileProvider.Get().Content;
					if (newContent != s_oldContent)
					{
						sessionStreamService.SendTrackInformation(newContent);
					}
					// Stored even when unchanged, so the next poll compares with the latest read.
					s_oldContent = newContent;
				});
		}
	}
}
