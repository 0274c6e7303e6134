using Xunit;

namespace LanbeRix.Tests
{
	/// <summary>
	/// Job 5: the live screen's countdown, connect button and status, from the platform's schedule.
	/// </summary>
	public class LiveScreenTests
	{
		/// <summary>
		/// Station 202's schedule: 5001 (another presenter's, −13..0 minutes), 5002 (ours, 0..60) and
		/// 5003 (ours, 87..117), minutes from 5002's start. At −3 the other presenter's 5001 is on air,
		/// and must not count as ours.
		/// </summary>
		[Theory]
		[InlineData("201", 0, "Live Anytime Enabled", "", true)]
		[InlineData("202", -3, "Your Next Live Event Starts In", "00:03:00", true)]
		[InlineData("202", -6, "Your Next Live Event Starts In", "00:06:00", false)]
		[InlineData("202", 10, "Time Remaining", "00:50:00", true)]
		[InlineData("202", 130, "No upcoming live event", "", false)]
		public void Countdown_AndConnectAllowed_FollowTheSchedule(string station, double minutes, string label, string time, bool canConnect)
		{
			using (var rig = new StreamRig())
			{
				var model = rig.Model;
				rig.SignIn(station);
				rig.At(minutes);

				// Waits for all three values together; the asserts after it show which one differs
				// if they never match.
				StreamRig.Until(() => model.TimeRemainingLabelText.Value == label && model.TimeRemainingText.Value == time
					&& model.ConnectButton.Enabled.Value == canConnect);
				Assert.Equal(label, model.TimeRemainingLabelText.Value);
				Assert.Equal(time, model.TimeRemainingText.Value);
				// The 201 and 130 rows expect an empty time, so the countdown is hidden there.
				Assert.Equal(time != "", model.TimeRemainingVisible.Value);
				Assert.Equal(canConnect, model.ConnectButton.Enabled.Value);
			}
		}

		[Fact]
		public void Status_ShowsWaiting_ThenBroadcasting_ThenDisconnected()
		{
			using (var rig = new StreamRig())
			{
				var model = rig.Model;
				rig.SignIn("202");
				rig.At(-3);

				TestUi.Click(model.ConnectButton);
				_AssertStatus(model, "Connected, Waiting for Event", BrandColors.Yellow);

				// From −3 plus 13 minutes is minute 10, inside 5002 (0..60), so the status becomes
				// broadcasting.
				rig.Clock.Set(rig.Clock.GetTime() + NodaTime.Duration.FromMinutes(13));
				_AssertStatus(model, "Broadcasting Live", BrandColors.TorveVanRed);

				// The same button disconnects once connected.
				TestUi.Click(model.ConnectButton);
				_AssertStatus(model, "Disconnected", BrandColors.LightGrey);
			}
		}

		private static void _AssertStatus(Screens.BroadcastLiveScreenModel model, string text, System.Drawing.Color color)
		{
			StreamRig.Until(() => model.BroadcastingStatusText.Value == text);
			Assert.Equal(text, model.BroadcastingStatusText.Value);
			Assert.Equal(color, model.BroadcastingStatusColor.Value);
		}
	}
}
