// Stand-in for the BASS audio library (Un4seen.Bass), which no registry serves: channels yield
// blocks of 32-bit float PCM, run their DSPs and feed their encoders; device 0 ("no sound") plays
// a channel by pulling it in real time on a background thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Un4seen.Bass.Misc;

namespace Un4seen.Bass
{
	/// <summary>
	/// Channel attributes and playback.
	/// </summary>
	public static class Bass
	{
		/// <summary>
		/// Only device 0, the "no sound" device, can be readied; it needs nothing here.
		/// </summary>
		public static bool BASS_Init(int device, int freq, BASSInit flags, IntPtr win)
		{
			return device == 0;
		}

		/// <summary>
		/// Slides the attribute (only the volume exists here) to value over time ms.
		/// </summary>
		public static bool BASS_ChannelSlideAttribute(int handle, BASSAttribute attrib, float value, int time)
		{
			lock (Channel.Sync)
			{
				var channel = Channel.Get(handle);
				if (channel == null || attrib != BASSAttribute.BASS_ATTRIB_VOL)
					return false;
				channel.SlideVolume(value, time);
				return true;
			}
		}

		/// <summary>
		/// Only device 0, the "no sound" device, exists; decode channels have no device.
		/// </summary>
		public static bool BASS_ChannelSetDevice(int handle, int device)
		{
			lock (Channel.Sync)
			{
				var channel = Channel.Get(handle);
				return channel != null && !channel.IsDecode && device == 0;
			}
		}

		/// <summary>
		/// Starts pulling the channel in real time (restart is ignored).
		/// </summary>
		public static bool BASS_ChannelPlay(int handle, bool restart)
		{
			lock (Channel.Sync)
			{
				var channel = Channel.Get(handle);
				if (channel == null || channel.IsDecode)
					return false;
				channel.Play();
				return true;
			}
		}
	}

	[Flags]
	public enum BASSInit
	{
		BASS_DEVICE_DEFAULT = 0
	}

	[Flags]
	public enum BASSFlag
	{
		BASS_SAMPLE_MONO = 0x2,
		BASS_MIXER_NONSTOP = 0x20000,
		BASS_STREAM_DECODE = 0x200000,
		BASS_MIXER_DOWNMIX = 0x400000,
	}

	public enum BASSAttribute
	{
		BASS_ATTRIB_VOL = 2,
	}

	public enum BASSActive
	{
		BASS_ACTIVE_STOPPED = 0,
		BASS_ACTIVE_PLAYING = 1,
	}

	/// <summary>
	/// A channel by handle: yields interleaved float blocks, runs its DSPs (higher priority first)
	/// and then hands the block to its taps (encoders). All state is guarded by Sync.
	/// </summary>
	internal abstract class Channel
	{
		public static readonly object Sync = new object();
		private static readonly Dictionary<int, Channel> s_channels = new Dictionary<int, Channel>();
		private static readonly Stopwatch s_clock = Stopwatch.StartNew();
		private static int s_lastHandle;

		private readonly List<KeyValuePair<int, BaseDSP>> m_dsps = new List<KeyValuePair<int, BaseDSP>>();
		private float m_volFrom = 1, m_volTo = 1;
		private long m_slideStart, m_slideMs;
		private Thread m_player;

		protected Channel(int freq, int chans, BASSFlag flags)
		{
			Handle = NewHandle();
			Freq = freq;
			Chans = chans;
			IsDecode = (flags & BASSFlag.BASS_STREAM_DECODE) != 0;
			s_channels[Handle] = this;
		}

		public int Handle { get; }
		public int Freq { get; }
		public int Chans { get; }
		public bool IsDecode { get; }

		/// <summary>
		/// The mixer this channel is a source of, if any.
		/// </summary>
		public Channel Mixer { get; set; }

		/// <summary>
		/// Called with each finished block and its sample count.
		/// </summary>
		public event Action<float[], int> Taps;

		public static long Now => s_clock.ElapsedMilliseconds;

		public static int NewHandle() => Interlocked.Increment(ref s_lastHandle);

		public static Channel Get(int handle) => s_channels.TryGetValue(handle, out var c) ? c : null;

		/// <summary>
		/// Fills buffer with frames frames, then runs the DSPs and taps on it.
		/// </summary>
		public unsafe void Read(float[] buffer, int frames)
		{
			var count = frames * Chans;
			_Produce(buffer, frames);
			fixed (float* ptr = buffer)
			{
				foreach (var dsp in m_dsps.ToArray())
				{
					if (!dsp.Value.IsBypassed)
						dsp.Value.DSPCallback(dsp.Value.Handle, Handle, (IntPtr) ptr, count * 4, dsp.Value.User);
				}
			}
			Taps?.Invoke(buffer, count);
		}

		protected abstract void _Produce(float[] buffer, int frames);

		public void AddDsp(BaseDSP dsp, int priority)
		{
			var index = m_dsps.FindIndex(o => o.Key < priority);
			m_dsps.Insert(index < 0 ? m_dsps.Count : index, new KeyValuePair<int, BaseDSP>(priority, dsp));
		}

		public void RemoveDsp(BaseDSP dsp) => m_dsps.RemoveAll(o => o.Value == dsp);

		public void SlideVolume(float value, int ms)
		{
			m_volFrom = VolumeAt(Now);
			m_volTo = value;
			m_slideStart = Now;
			m_slideMs = Math.Max(0, ms);
		}

		public float VolumeAt(long time)
		{
			if (time >= m_slideStart + m_slideMs)
				return m_volTo;
			return m_volFrom + (m_volTo - m_volFrom) * (time - m_slideStart) / m_slideMs;
		}

		/// <summary>
		/// Removes the channel from a mixer source.
		/// </summary>
		public virtual bool RemoveSource(Channel source) => false;

		public void Play()
		{
			if (m_player != null)
				return;
			m_player = new Thread(_PlayLoop) { IsBackground = true, Name = "BASS channel " + Handle };
			m_player.Start();
		}

		public void Free()
		{
			s_channels.Remove(Handle);
			Mixer?.RemoveSource(this);
			m_dsps.Clear();
			m_player = null;
		}

		/// <summary>
		/// Pulls ~20 ms blocks as the clock makes them due; skips ahead after a long stall.
		/// </summary>
		private void _PlayLoop()
		{
			var frames = Freq / 50;
			var block = new float[frames * Chans];
			var start = Now;
			long done = 0;
			while (m_player == Thread.CurrentThread)
			{
				var due = (Now - start) * Freq / 1000;
				if (due - done > Freq)
					done = due - frames;
				while (done + frames <= due)
				{
					lock (Sync)
					{
						if (m_player != Thread.CurrentThread)
							return;
						try
						{
							Read(block, frames);
						}
						catch (Exception e)
						{
							Trace.WriteLine(e);
						}
					}
					done += frames;
				}
				Thread.Sleep(5);
			}
		}
	}
}
