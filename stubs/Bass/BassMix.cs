// Stand-in for the BASS audio library's mixer add-on (Un4seen.Bass.AddOn.Mix): a channel that pulls
// its sources, applies each one's (sliding) volume and sums them.
using System;
using System.Collections.Generic;

namespace Un4seen.Bass.AddOn.Mix
{
	/// <summary>
	/// Mixer streams and their sources; handle 0 is no channel and fails.
	/// </summary>
	public static class BassMix
	{
		public static int BASS_Mixer_StreamCreate(int freq, int chans, BASSFlag flags)
		{
			if (freq <= 0 || chans <= 0)
				return 0;
			lock (Channel.Sync)
				return new Mixer(freq, chans, flags).Handle;
		}

		/// <summary>
		/// Adds a source; with BASS_SAMPLE_MONO it is mixed down to mono and heard on every side.
		/// </summary>
		public static bool BASS_Mixer_StreamAddChannel(int handle, int channel, BASSFlag flags)
		{
			lock (Channel.Sync)
			{
				var source = Channel.Get(channel);
				if (!(Channel.Get(handle) is Mixer mixer) || source == null || source == mixer || source.Mixer != null)
					return false;
				mixer.Add(source, (flags & BASSFlag.BASS_SAMPLE_MONO) != 0);
				return true;
			}
		}

		public static bool BASS_Mixer_ChannelRemove(int handle)
		{
			lock (Channel.Sync)
			{
				var source = Channel.Get(handle);
				return source?.Mixer != null && source.Mixer.RemoveSource(source);
			}
		}
	}

	/// <summary>
	/// Sums its sources (all at the mixer's rate); silence when it has none.
	/// </summary>
	internal sealed class Mixer : Channel
	{
		private sealed class Source
		{
			public Channel Channel;
			public bool Mono;
			public float[] Buffer = new float[0];
		}

		private readonly List<Source> m_sources = new List<Source>();

		public Mixer(int freq, int chans, BASSFlag flags)
			: base(freq, chans, flags)
		{
		}

		public void Add(Channel channel, bool mono)
		{
			channel.Mixer = this;
			m_sources.Add(new Source { Channel = channel, Mono = mono });
		}

		public override bool RemoveSource(Channel source)
		{
			source.Mixer = null;
			return m_sources.RemoveAll(o => o.Channel == source) > 0;
		}

		protected override void _Produce(float[] buffer, int frames)
		{
			Array.Clear(buffer, 0, frames * Chans);
			var now = Now;
			foreach (var source in m_sources)
			{
				var chans = source.Channel.Chans;
				if (source.Buffer.Length < frames * chans)
					source.Buffer = new float[frames * chans];
				source.Channel.Read(source.Buffer, frames);
				var from = source.Channel.VolumeAt(now);
				var to = source.Channel.VolumeAt(now + frames * 1000L / Freq);
				for (var f = 0; f < frames; f++)
				{
					var vol = from + (to - from) * f / frames;
					var input = f * chans;
					float mono = 0;
					if (source.Mono)
					{
						for (var c = 0; c < chans; c++)
							mono += source.Buffer[input + c];
						mono /= chans;
					}
					for (var c = 0; c < Chans; c++)
					{
						var sample = source.Mono ? mono : source.Buffer[input + c % chans];
						buffer[f * Chans + c] += sample * vol;
					}
				}
			}
		}
	}
}
