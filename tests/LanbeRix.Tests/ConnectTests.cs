using System;
using System.Diagnostics;
using System.Threading;
using Xunit;

namespace LanbeRix.Tests
{
	/// <summary>
	/// Jobs 6 and 7: connecting to the station's stream server (the local icecast2), by hand and by
	/// itself.
	/// </summary>
	public class ConnectTests
	{
		[Fact]
		public void Connect_CastsAtTheChosenBitrate_AndDisconnectEndsIt()
		{
			using (var rig = new StreamRig(o => o.BroadcastQuality = 96))
			{
				rig.SignIn("201");

				rig.Stream.Connect();
				Assert.True(rig.Stream.IsConnected());
				StreamRig.Until(() => StreamRig.Icecast("bitrate") != null);
				Assert.Equal("96", StreamRig.Icecast("bitrate"));

				rig.Stream.Disconnect();
				Assert.False(rig.Stream.IsConnected());
				Assert.True(StreamRig.Until(() => StreamRig.Icecast() == null));
			}
		}

		/// <summary>
		/// Station 203's password is not the server's; null: signed in, no station selected. A failed
		/// attempt leaves no encoder (lame) running.
		/// </summary>
		[Theory]
		[InlineData("203", "Failed to start.")]
		[InlineData(null, "There are no stream details. Is a station selected?")]
		public void Connect_Fails_AndStaysDisconnected(string station, string message)
		{
			using (var rig = new StreamRig())
			{
				rig.SignIn(station);
				var encoders = Process.GetProcessesByName("lame").Length;

				Assert.Equal(message, Assert.Throws<InvalidOperationException>(rig.Stream.Connect).Message);
				Assert.False(rig.Stream.IsConnected());
				Assert.False(rig.Stream.IsConnecting());
				Assert.Null(StreamRig.Icecast());
				Assert.True(StreamRig.Until(() => Process.GetProcessesByName("lame").Length <= encoders));
			}
		}

		[Fact]
		public void ConnectAutomatically_ConnectsWithinTheWindow_ButNotAgainAfterTheUserDisconnects()
		{
			using (var rig = new StreamRig())
			{
				rig.SignIn("202");
				rig.At(-6);
				rig.Stream.SetConnectAutomatically(true);
				Assert.False(StreamRig.Until(rig.Stream.IsConnected, 1500));

				rig.At(-3);
				Assert.True(StreamRig.Until(rig.Stream.IsConnected));

				rig.Stream.Disconnect();
				Assert.False(StreamRig.Until(rig.Stream.IsConnected, 2500));
			}
		}

		/// <summary>
		/// Once the schedule has no event, a dropped connection is not retried, not even when an event
		/// comes back.
		/// </summary>
		[Fact]
		public void Reconnect_StopsWhenThereIsNoEvent()
		{
			using (var rig = new StreamRig())
			{
				rig.SignIn("202");
				rig.At(-3);
				rig.Stream.Connect();
				Assert.True(rig.Stream.IsConnected());

				rig.At(130);
				Thread.Sleep(1500); // the 1 s loop sees that there is no event
				StreamRig.KillIcecastSource();
				Assert.True(StreamRig.Until(() => !rig.Stream.IsConnected(), 7000));

				rig.At(-3);
				Assert.False(StreamRig.Until(rig.Stream.IsConnected, 2500));
			}
		}
	}
}
