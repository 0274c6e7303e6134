/*
 * A DSP that copies each left sample over the right sample that follows it, so a stereo stream
 * carries the left channel on both sides. The sample width decides whether samples are read as
 * floats, shorts or bytes.
 */
using System;
using Un4seen.Bass.Misc;

namespace LanbeRix.Streaming
{
	public class DSP_Left : BaseDSP
	{
		public DSP_Left(int channel, int priority)
			: base(channel, priority, IntPtr.Zero)
		{

		}

		public override unsafe void DSPCallback(int handle, int channel, IntPtr buffer, int length, IntPtr user)
		{
			if (IsBypassed)
			{
				return;
			}

			// Mono input has no right sample to overwrite.
			if (ChannelNumChans == 1)
			{
				return;
			}

			if (ChannelBitwidth == 32)
			{
				float* ptr = (float*) buffer;

				// length is in bytes, so it is divided by the sample size. For example, 16 bytes
				// of floats are 4 samples, and the loop sets ptr[1]=ptr[0] and ptr[3]=ptr[2].
				for (int i = 0; i < length / 4; i += 2)
				{
					ptr[i + 1] = ptr[i];
				}
			}
			else if (ChannelBitwidth == 16)
			{
				short* ptr = (short*) buffer;

				for (int i = 0; i < length / 2; i += 2)
				{
					ptr[i + 1] = ptr[i];
				}
			}
			else
			{
				byte* ptr = (byte*) buffer;

				for (int i = 0; i < length; i += 2)
				{
					ptr[i + 1] = ptr[i];
				}
			}
		}

		public override string ToString()
		{
			return "Left to Stereo";
		}
	}
}
