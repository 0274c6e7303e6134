using System.IO;
using System.Linq;
using PlayIt.Common;
using PlayIt.Interfaces;
using LanbeRix.Screens;
using LanbeRix.Streaming;
using Xunit;

namespace LanbeRix.Tests
{
	public class StationsTests
	{
		/// <summary>
		/// Job 4: the list loads with the signed-in email, and Continue selects the chosen
		/// station and loads its schedule.
		/// </summary>
		[Fact]
		public void StationsLoadWithTheEmailAndContinueLoadsTheChosenSchedule()
		{
			using (var session = new PlatformSession())
			{
				var screen = new StationsScreenModel(session.Session, new TaskRunner());
				session.SignIn();
				TestUi.Until(() => screen.SignOutLabel.Value != "Sign out", "the email");
				Assert.Equal(" Sign out (presenter@example.com)", screen.SignOutLabel.Value);

				screen.StationDropdown.SelectedObject.Value = session.Session.Stations.Single(o => o.Id == "202");
				Assert.True(screen.ContinueButton.Visible.Value);
				TestUi.Click(screen.ContinueButton);
				Assert.Equal("202", session.Session.GetSelectedStation().Id);
				TestUi.Until(() => session.Session.Schedule != null, "the schedule");
				Assert.Contains("5002", session.Session.Schedule.Events.Select(o => o.Id));
			}
		}

		/// <summary>
		/// Unless a choice is required, a lone station is selected by itself, and a station list
		/// the platform refuses or that is empty signs out.
		/// </summary>
		[Theory]
		[InlineData(false, true, 1, "201", true)]
		[InlineData(true, true, 1, null, true)]
		[InlineData(false, false, 1, null, false)]
		[InlineData(false, true, 0, null, false)]
		public void StationListSelectsALoneStationOrSignsOut(bool requireSelection, bool tokenAccepted, int stations, string selected, bool signedIn)
		{
			Env.RequireStationSelection = requireSelection;
			try
			{
				using (var session = new PlatformSession(api => new EditedStationApi(api, list => list.Take(stations).ToList())))
				{
					session.Restore(tokenAccepted ? PlatformSession.SavedToken : "{\"access_token\":\"revoked\",\"refresh_token\":\"revoked\"}");
					// The load raises StateChanged as it starts and as it ends, selects or signs out.
					TestUi.Until(() => session.States >= 2, "the stations");
					Assert.Equal(selected, session.Session.GetSelectedStation()?.Id);
					Assert.Equal(signedIn, session.Login.AccessToken != null);
					Assert.Equal(signedIn, File.Exists(session.Folder.TokenFile));
				}
			}
			finally
			{
				Env.RequireStationSelection = false;
			}
		}

		[Theory]
		[InlineData(null, "")]
		[InlineData("Torve Van Late Night Mix", "Torve Van Late Night Mi…")]
		[InlineData("Torve Van Late Night Mi", "Torve Van Late Night Mi")]
		public void LiveScreenShortensLongStationNames(string name, string shown)
		{
			using (var session = new PlatformSession(api => new EditedStationApi(api, list =>
			{
				list.ForEach(o => o.Name = name);
				return list;
			})))
			{
				var live = LiveScreen(session, new SwitchedStream(), new AnsweringMessages(null));
				session.SelectStation("201");
				TestUi.Until(() => live.StationName.Value != null, "the station name");
				Assert.Equal(shown, live.StationName.Value);
			}
		}

		/// <summary>
		/// The live screen as Program.CreateMainForm makes it, on the given session, stream and
		/// messages.
		/// </summary>
		internal static BroadcastLiveScreenModel LiveScreen(PlatformSession session, IStreamService stream, AnsweringMessages messages)
		{
			var settings = new FileSettingsService<ApplicationSettings>(session.Folder.SettingsFile);
			return new BroadcastLiveScreenModel(session.Session, new TimerFactory(), stream, new TaskRunner(), new AudioInputService(), settings, new SystemTimeClock(), new TrackInformationFromFileProvider(settings), messages);
		}
	}
}
