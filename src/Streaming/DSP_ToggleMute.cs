/*
 * A DSP that, while Mute is set, writes zero over every sample of the buffer it receives. When
 * Mute is clear or the DSP is bypassed, audio passes through unchanged.
 */
using System;
using Un4seen.Bass.Misc;

namespace LanbeRix.Streaming
{
	public class DSP_ToggleMute : BaseDSP
	{
		public DSP_ToggleMute(int channel, int priority)
			: base(channel, priority, IntPtr.Zero)
		{

		}

		public bool Mute { get; set; }

		public override unsafe void DSPCallback(int handle, int channel, IntPtr buffer, int length, IntPtr user)
		{
			if (IsBypassed)
			{
				return;
			}

			// Mute is read on every callback, so setting it takes effect from the next buffer.
			if (!Mute)
			{
				return;
			}

			if (ChannelBitwidth == 32)
			{
				float* ptr = (float*) buffer;

				for (int i = 0; i < length / 4; i++)
				{
					ptr[i] = 0;
				}
			}
			else if (ChannelBitwidth == 16)
			{
				short* ptr = (short*) buffer;

				for (int i = 0; i < length / 2; i++)
				{
					ptr[i] = 0;
				}
			}
			else
			{
				byte* ptr = (byte*) buffer;

				for (int i = 0; i < length; i++)
				{
					ptr[i] = 0;
				}
			}
		}

		public override string ToString()
		{
			return "Toggle Mute";
		}
	}
}
