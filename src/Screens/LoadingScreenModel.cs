/*
 * Shows a loading screen, with matching text, while the session is loading either the station list
 * or one station.
 */
using LanbeRix.Session;

namespace LanbeRix.Screens
{
	public class LoadingScreenModel : ScreenModel
	{
		private readonly ISessionService m_sessionService;

		public LoadingScreenModel(ISessionService sessionService)
		{
			m_sessionService = sessionService;
		}

		public override bool ShouldShow()
		{
			if (m_sessionService.LoadingStations)
			{
				return true;
			}

			if (m_sessionService.LoadingStation)
			{
				return true;
			}

			return false;
		}

		public override void OnBeforeShow()
		{
			// If both flags are set, "Loading station" wins because it is assigned last.
			if (m_sessionService.LoadingStations)
			{
				Text.Value = "Loading stations";
			}

			if (m_sessionService.LoadingStation)
			{
				Text.Value = "Loading station";
			}
		}
	}
}
