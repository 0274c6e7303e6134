using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanbeRix.Api;
using LanbeRix.Auth;
using LanbeRix.Screens;
using Xunit;

namespace LanbeRix.Tests
{
	public class StartTests
	{
		/// <summary>
		/// Job 1: the whole program, started signed out, then signed in through the callback
		/// message, given a station and signed out from the menu; the platform holds its station
		/// answers so the loading in between is seen.
		/// </summary>
		[Fact]
		public void MainWindowShowsTheScreenThatFitsTheSession()
		{
			using (var folder = new TempDataFolder())
			using (var form = Program.CreateMainForm(folder.Path))
			using (var platform = new SlowPlatform())
			{
				var screens = TestUi.Screens(form);
				var loading = screens.OfType<LoadingScreenModel>().Single();
				var stations = screens.OfType<StationsScreenModel>().Single();
				var live = screens.OfType<BroadcastLiveScreenModel>().Single();
				Assert.Equal("Welcome", TestUi.Shown(screens));

				var login = (ILoginHandler)TestUi.Field(form, "m_loginHandler");
				File.WriteAllText(folder.UriFile, PlatformSession.Approve(login.GetAuthUrl()));
				platform.Held = true;
				_Receive(form, CallbackGlobals.CallbackMessage);
				TestUi.Until(() => TestUi.Shown(screens) == "Loading", "Loading");
				Assert.Equal("Loading stations", loading.Text.Value);
				platform.Held = false;
				TestUi.Until(() => TestUi.Shown(screens) == "Stations", "Stations");

				stations.StationDropdown.SelectedObject.Value = new TorveVanApiService(login).GetStations().First(o => o.Id == "201");
				platform.Held = true;
				TestUi.Click(stations.ContinueButton);
				TestUi.Until(() => TestUi.Shown(screens) == "Loading", "Loading");
				Assert.Equal("Loading station", loading.Text.Value);
				platform.Held = false;
				TestUi.Until(() => TestUi.Shown(screens) == "BroadcastLive", "BroadcastLive");

				TestUi.Click(live.MenuDropdown, 1);
				TestUi.Until(() => TestUi.Shown(screens) == "Welcome", "Welcome");
			}
		}

		/// <summary>
		/// Hands the window a message as Windows would.
		/// </summary>
		private static void _Receive(MainForm form, int message)
		{
			typeof(MainForm).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(form, new object[] { Message.Create(form.Handle, message, IntPtr.Zero, IntPtr.Zero) });
		}
	}
}
