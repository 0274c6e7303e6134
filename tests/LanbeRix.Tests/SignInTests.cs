/*
 * Tests the sign-in flow of LoginHandler against a PlatformSession. Each sign-in starts from an
 * auth URL that carries a state value, made by a button click or by GetAuthUrl. The callback URI
 * is written to the data folder's URI file, and ReceiveStoredCallback reads it from there, so each
 * test writes that file before calling it. The assertions count LoginReceived raises and check the
 * access token and the token file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PlayIt.Interfaces;
using LanbeRix.Auth;
using LanbeRix.Exceptions;
using LanbeRix.Screens;
using Xunit;

namespace LanbeRix.Tests
{
	public class SignInTests
	{
		/// <summary>
		/// Job 2: each click of the sign-in button opens an auth URL with a fresh state; the
		/// latest one's callback is exchanged for a saved token and the stations load.
		/// </summary>
		[Fact]
		public void SignInButtonsCallbackSavesTheTokenAndLoadsTheStations()
		{
			using (var session = new PlatformSession())
			{
				var browser = new RecordingLauncher();
				var welcome = new WelcomeScreenModel(browser, session.Login);
				var received = 0;
				session.Login.LoginReceived += (sender, args) => received++;

				TestUi.Click(welcome.SignInButton);
				TestUi.Click(welcome.SignInButton);
				// Two clicks must give two different state values, so that a callback can be
				// matched to the latest request.
				Assert.NotEqual(_State(browser.Urls[0]), _State(browser.Urls[1]));

				// Only the second URL is approved, because it is the sign-in still pending.
				File.WriteAllText(session.Folder.UriFile, PlatformSession.Approve(browser.Urls[1]));
				session.Login.ReceiveStoredCallback();
				Assert.Equal(1, received);
				Assert.Contains(session.Login.AccessToken, File.ReadAllText(session.Folder.TokenFile));
				// The stations load in the background, so the test polls for them instead of
				// asserting at once.
				TestUi.Until(() => session.Session.Stations != null, "the stations");
				Assert.Equal(new[] { "201", "202", "203" }, session.Session.Stations.Select(o => o.Id));
			}
		}

		/// <summary>
		/// The callback of an earlier, superseded sign-in and one without a code (sign-in refused)
		/// are dropped, and the pending sign-in still completes.
		/// </summary>
		[Theory]
		[InlineData("superseded")]
		[InlineData("no code")]
		public void ForeignOrCodelessCallbackIsDropped(string callback)
		{
			using (var session = new PlatformSession())
			{
				var received = 0;
				session.Login.LoginReceived += (sender, args) => received++;
				var earlier = session.Login.GetAuthUrl();
				var latest = session.Login.GetAuthUrl();

				// The "superseded" case writes a callback for the earlier URL. The other case
				// writes an error callback that carries the latest state but no code.
				File.WriteAllText(session.Folder.UriFile, callback == "superseded"
					? PlatformSession.Approve(earlier)
					: "torvevan-broadcaster://callback?error=access_denied&state=" + _State(latest));
				session.Login.ReceiveStoredCallback();
				// A dropped callback leaves no trace: no event, no token and no token file.
				Assert.Equal(0, received);
				Assert.Null(session.Login.AccessToken);
				Assert.False(File.Exists(session.Folder.TokenFile));

				// The pending sign-in still accepts its own callback after the dropped one.
				File.WriteAllText(session.Folder.UriFile, PlatformSession.Approve(latest));
				session.Login.ReceiveStoredCallback();
				Assert.Equal(1, received);
			}
		}

		[Fact]
		public void CallbackWithNoRunningWindowIsStoredAndEndsInNotRunning()
		{
			using (var folder = new TempDataFolder())
			{
				var uri = "torvevan-broadcaster://callback?code=1&state=2";
				var login = new LoginHandler(new PeriodicTaskRunnerFactory(), folder.Path);
				// With no running window to take it, the callback throws, yet the URI stays in the
				// URI file where ReceiveStoredCallback reads it.
				Assert.Throws<LanbeRixNotRunningException>(() => login.ProcessUriCallback(uri));
				Assert.Equal(uri, File.ReadAllText(folder.UriFile));
			}
		}

		/// <summary>
		/// Job 3: a saved sign-in is restored and refreshed at start, and sign-out deletes it.
		/// </summary>
		[Fact]
		public void SavedSignInIsRefreshedAtStartAndDeletedBySignOut()
		{
			using (var session = new PlatformSession())
			{
				var received = 0;
				session.Login.LoginReceived += (sender, args) => received++;
				session.Restore(PlatformSession.SavedToken);
				Assert.Equal(1, received);
				Assert.NotNull(session.Login.AccessToken);
				// The refreshed token must differ from the saved one.
				Assert.DoesNotContain(session.Login.AccessToken, PlatformSession.SavedToken);
				Assert.Contains(session.Login.AccessToken, File.ReadAllText(session.Folder.TokenFile));

				session.Login.SignOut();
				Assert.Null(session.Login.AccessToken);
				Assert.False(File.Exists(session.Folder.TokenFile));
			}
		}

		[Fact]
		public void RefusedRefreshKeepsTheSavedToken()
		{
			using (var session = new PlatformSession())
			{
				var received = 0;
				session.Login.LoginReceived += (sender, args) => received++;
				// The refresh token "revoked" is refused by the platform, so the old access token
				// stays in use and the token file is left unchanged.
				var saved = "{\"access_token\":\"old-access\",\"refresh_token\":\"revoked\"}";
				session.Restore(saved);
				Assert.Equal(1, received);
				Assert.Equal("old-access", session.Login.AccessToken);
				Assert.Equal(saved, File.ReadAllText(session.Folder.TokenFile));
			}
		}

		private static string _State(string uri)
		{
			// Groups[1] is unmatched when there is no state, so a URI without one gives "". For
			// example, "...?code=1&state=2" gives "2".
			return Regex.Match(uri, "[?&]state=([^&]+)").Groups[1].Value;
		}
	}
}
