/*
 * Drives the live screen's two ways out, its Return to stations action and the second row of its
 * menu dropdown, with the stream switched on or off and a chosen answer to any question. It then
 * checks how many questions were asked, whether the selected station was dropped, and whether
 * leaving by Sign Out also cleared the access token.
 */
using Xunit;

namespace LanbeRix.Tests
{
	public class LeaveLiveScreenTests
	{
		/// <summary>
		/// Job 11: Return to stations and the menu's Sign Out ask first while connected, and go
		/// ahead only on "Yes".
		/// </summary>
		[Theory]
		[InlineData("Return to stations", false, null, true)]
		[InlineData("Return to stations", true, "Yes", true)]
		[InlineData("Return to stations", true, "No", false)]
		[InlineData("Sign Out", false, null, true)]
		[InlineData("Sign Out", true, "Yes", true)]
		[InlineData("Sign Out", true, null, false)]
		public void LeavingWhileConnectedAsksFirst(string action, bool connected, string answer, bool leaves)
		{
			using (var session = new PlatformSession())
			{
				var messages = new AnsweringMessages(answer);
				var live = StationsTests.LiveScreen(session, new SwitchedStream { Connected = connected }, messages);
				session.SelectStation("201");

				if (action == "Sign Out")
					TestUi.Click(live.MenuDropdown, 1);
				else
					live.ClickReturnToStations();

				Assert.Equal(connected ? 1 : 0, messages.Asked);
				Assert.Equal(leaves, session.Session.GetSelectedStation() == null);
				Assert.Equal(leaves && action == "Sign Out", session.Login.AccessToken == null);
			}
		}
	}
}
