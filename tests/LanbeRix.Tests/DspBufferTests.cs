using System;
using LanbeRix.Streaming;
using Xunit;

namespace LanbeRix.Tests
{
	/// <summary>
	/// The 16- and 8-bit branches of the DSPs, which the audio stand-in's float channels never
	/// reach: the callbacks are run on buffers of that width directly.
	/// </summary>
	public class DspBufferTests
	{
		private class Left : DSP_Left
		{
			private readonly int m_bits;
			public Left(int bits) : base(0, 100) { m_bits = bits; }
			public override int ChannelBitwidth => m_bits;
		}

		private class Mute : DSP_ToggleMute
		{
			private readonly int m_bits;
			public Mute(int bits) : base(0, 100) { m_bits = bits; }
			public override int ChannelBitwidth => m_bits;
		}

		[Theory]
		[InlineData(16)]
		[InlineData(8)]
		public unsafe void LeftCopiesEachLeftSampleOverTheRightAndMuteZeroesAll(int bits)
		{
			var bytesPerSample = bits / 8;
			// Four stereo frames: left samples 1..4, right samples 101..104.
			var buffer = new byte[4 * 2 * bytesPerSample];
			for (var frame = 0; frame < 4; frame++)
			{
				buffer[frame * 2 * bytesPerSample] = (byte)(frame + 1);
				buffer[(frame * 2 + 1) * bytesPerSample] = (byte)(frame + 101);
			}

			fixed (byte* pointer = buffer)
			{
				new Left(bits).DSPCallback(0, 0, (IntPtr)pointer, buffer.Length, IntPtr.Zero);
				for (var frame = 0; frame < 4; frame++)
					Assert.Equal(frame + 1, buffer[(frame * 2 + 1) * bytesPerSample]);

				new Mute(bits) { Mute = false }.DSPCallback(0, 0, (IntPtr)pointer, buffer.Length, IntPtr.Zero);
				Assert.Contains(buffer, o => o != 0);
				new Mute(bits) { Mute = true }.DSPCallback(0, 0, (IntPtr)pointer, buffer.Length, IntPtr.Zero);
				Assert.All(buffer, o => Assert.Equal(0, o));
			}
		}
	}
}
