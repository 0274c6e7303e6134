// Stand-in for the BASS audio library (Un4seen.Bass.Misc): a DSP attached to a channel, called
// on every block the channel yields so it can edit the samples in place.
using System;

namespace Un4seen.Bass.Misc
{
	/// <summary>
	/// Attaches DSPCallback to a channel at a priority (higher runs first) until disposed.
	/// </summary>
	public abstract class BaseDSP : IDisposable
	{
		private Channel m_channel;

		protected BaseDSP(int channel, int priority, IntPtr user)
		{
			User = user;
			Handle = Channel.NewHandle();
			lock (Channel.Sync)
			{
				m_channel = Channel.Get(channel);
				m_channel?.AddDsp(this, priority);
			}
		}

		internal int Handle { get; }

		internal IntPtr User { get; }

		/// <summary>
		/// While set, the callback is not called.
		/// </summary>
		public bool IsBypassed { get; set; }

		public int ChannelNumChans => m_channel?.Chans ?? 0;

		/// <summary>
		/// 32: channels here carry 32-bit float samples.
		/// </summary>
		public virtual int ChannelBitwidth => 32;

		/// <summary>
		/// Edits length bytes of interleaved samples at buffer in place.
		/// </summary>
		public abstract void DSPCallback(int handle, int channel, IntPtr buffer, int length, IntPtr user);

		public void Dispose()
		{
			lock (Channel.Sync)
			{
				m_channel?.RemoveDsp(this);
				m_channel = null;
			}
		}
	}
}
