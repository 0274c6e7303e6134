using System;
using System.Linq;
using System.Threading;
using Xunit;
using LanbeRix.CustomControls;

namespace LanbeRix.Tests
{
	/// <summary>
	/// Job 8 and the audio rules beside it, heard at the stream service's mixer (what is encoded
	/// and cast) or on the microphone's channel after the program's DSPs. Stand-in devices: 1 the
	/// loopback (music), 2 a stereo mic with its tone on the left only, 3 a mono headset mic.
	/// </summary>
	public class MicAndLevelsTests
	{
		[Fact]
		public void MicOffAir_IsSilent_AndStaysMutedAcrossAMicChange()
		{
			using (var rig = new StreamRig())
			{
				rig.Audio.SetInputDevices(null, 2);
				var mix = new StreamRig.Probe(rig.Mixer);

				Assert.Equal(0, mix.Listen(300).peak);
				rig.Stream.SetMicLive(true);
				Assert.True(mix.Listen(300).peak > 0.1);

				rig.Stream.SetMicLive(false);
				rig.Audio.SetInputDevices(null, 3);
				Assert.Equal(0, mix.Listen(300).peak);
				rig.Stream.SetMicLive(true);
				Assert.True(mix.Listen(300).peak > 0.05);
			}
		}

		[Fact]
		public void MicLive_SlidesMusicToTheDuckingLevel_AndBack()
		{
			using (var rig = new StreamRig(o => o.DuckingLevel = 25))
			{
				rig.Audio.SetInputDevices(1, null);
				var mix = new StreamRig.Probe(rig.Mixer);
				var full = mix.Listen(600).peak;

				rig.Stream.SetMicLive(true);
				Thread.Sleep(550);
				Assert.InRange(mix.Listen(600).peak / full, 0.22, 0.28);

				rig.Stream.SetMicLive(false);
				Thread.Sleep(550);
				Assert.InRange(mix.Listen(600).peak / full, 0.95, 1.05);
			}
		}

		/// <summary>
		/// The meter ducks the music reading as the mixer ducks the music; unset means no ducking.
		/// </summary>
		[Theory]
		[InlineData(25, 0.25)]
		[InlineData(null, 1.0)]
		public void LevelsMeter_ReadsMusicDuckedWhileMicLive(int? duckingLevel, double factor)
		{
			using (var rig = new StreamRig(o => o.DuckingLevel = duckingLevel))
			{
				rig.Audio.SetInputDevices(1, null);
				var offAir = _LoudestLevel(rig);
				rig.Stream.SetMicLive(true);
				Thread.Sleep(100);

				// The melody fades per note, so two loudest readings differ by up to a quarter.
				Assert.InRange(_LoudestLevel(rig) / offAir, factor * 0.7, factor * 1.3);
			}
		}

		/// <summary>
		/// DSP_Left copies the stereo mic's left over its right (the tone is on the left only); a
		/// mono mic's samples are left alone. The stand-in's channels are 32-bit float only.
		/// </summary>
		[Theory]
		[InlineData(2, true)]
		[InlineData(3, false)]
		public void LeftToStereo_CopiesLeftOverRight_OnlyOnStereoMics(int mic, bool copied)
		{
			using (var rig = new StreamRig())
			{
				rig.Audio.SetInputDevices(null, mic);
				rig.Stream.SetMicLive(true);
				var heard = new StreamRig.Probe(rig.Audio.GetMicrophoneOutputChannel()).Listen(300);

				Assert.True(heard.peak > 0.1);
				Assert.Equal(copied, heard.pairDifference == 0);
			}
		}

		/// <summary>
		/// A peak of 1 falls as 1 − 2^(10·(t/250 − 1)) and stays at 0 once it is spent.
		/// </summary>
		[Theory]
		[InlineData(0, 0.99902)]
		[InlineData(125, 0.96875)]
		[InlineData(1000, 0)]
		public void PeakLevel_Decays(int ms, double expected)
		{
			var when = DateTime.UtcNow.Ticks;

			Assert.Equal(expected, new PeakLevel(1, when).CalculateLevel(when + ms * TimeSpan.TicksPerMillisecond), 5);
		}

		private static float _LoudestLevel(StreamRig rig)
		{
			return Enumerable.Range(0, 35).Max(i =>
			{
				Thread.Sleep(20);
				return rig.Stream.GetLevels()[0];
			});
		}
	}
}
