// Stand-in for the BASS audio library's WASAPI add-on (Un4seen.BassWasapi), which needs Windows:
// a plain stand-in with a fixed list of devices whose capture is a generated signal (a melody on
// the loopback, a tone or noise on the microphones); levels come from the samples last produced.
using System;
using System.Collections.Generic;
using Un4seen.Bass;

namespace Un4seen.BassWasapi
{
	/// <summary>
	/// The stand-in devices and their levels.
	/// </summary>
	public static class BassWasapi
	{
		internal static readonly BASS_WASAPI_DEVICEINFO[] Devices =
		{
			new BASS_WASAPI_DEVICEINFO("Speakers (Stand-in Audio)", "{0.0.0.00000000}.{speakers}", false, true, false, 2),
			new BASS_WASAPI_DEVICEINFO("Speakers (loopback)", "{0.0.0.00000000}.{speakers}/loopback", true, true, true, 2),
			new BASS_WASAPI_DEVICEINFO("Microphone (USB Stand-in Mic)", "{0.0.1.00000000}.{usb-mic}", true, true, false, 2),
			new BASS_WASAPI_DEVICEINFO("Headset Microphone (Stand-in Headset)", "{0.0.1.00000000}.{headset-mic}", true, true, false, 1),
			new BASS_WASAPI_DEVICEINFO("Line In (Stand-in Audio)", "{0.0.1.00000000}.{line-in}", true, false, false, 2),
		};

		internal static readonly Dictionary<int, float[]> Levels = new Dictionary<int, float[]>();

		/// <summary>
		/// Index is the device number.
		/// </summary>
		public static BASS_WASAPI_DEVICEINFO[] BASS_WASAPI_GetDeviceInfos() => (BASS_WASAPI_DEVICEINFO[]) Devices.Clone();

		/// <summary>
		/// Peak (0..1) of channel chan in the block the device produced last; 0 when not capturing.
		/// </summary>
		public static float BASS_WASAPI_GetDeviceLevel(int device, int chan)
		{
			lock (Channel.Sync)
				return Levels.TryGetValue(device, out var peaks) && chan >= 0 && chan < peaks.Length ? peaks[chan] : 0;
		}
	}

	/// <summary>
	/// A device: name, lower-case id and what it can do.
	/// </summary>
	public class BASS_WASAPI_DEVICEINFO
	{
		public string name;
		public string id;

		internal BASS_WASAPI_DEVICEINFO(string name, string id, bool input, bool enabled, bool loopback, int chans)
		{
			this.name = name;
			this.id = id;
			IsInput = input;
			IsEnabled = enabled;
			IsLoopback = loopback;
			Chans = chans;
		}

		public bool IsInput { get; }
		public bool IsEnabled { get; }
		public bool IsLoopback { get; }
		internal int Chans { get; }
	}

	/// <summary>
	/// Opens a stand-in input device; after SetFullDuplex its OutputChannel yields the capture.
	/// </summary>
	public class BassWasapiHandler : IDisposable
	{
		private readonly int m_freq;
		private readonly int m_chans;
		private BASS_WASAPI_DEVICEINFO m_info;
		private Capture m_capture;

		public BassWasapiHandler(int device, bool exclusive, int freq, int chans, float buffer, float period)
		{
			Device = device;
			m_freq = freq > 0 ? freq : 44100;
			m_chans = chans;
		}

		public int Device { get; }

		public int NumChans { get; private set; }

		public int OutputChannel => m_capture?.Handle ?? 0;

		internal bool Started { get; private set; }

		public bool Init(bool buffered)
		{
			var info = Device >= 0 && Device < BassWasapi.Devices.Length ? BassWasapi.Devices[Device] : null;
			if (info == null || !info.IsInput || !info.IsEnabled)
				return false;
			m_info = info;
			NumChans = m_chans > 0 ? m_chans : info.Chans;
			return true;
		}

		public bool Start()
		{
			if (m_info == null)
				return false;
			lock (Channel.Sync)
				BassWasapi.Levels[Device] = new float[NumChans];
			return Started = true;
		}

		/// <summary>
		/// Creates the output channel (decode-only with BASS_STREAM_DECODE); device is unused.
		/// </summary>
		public bool SetFullDuplex(int device, BASSFlag flags, bool buffered)
		{
			if (m_info == null || m_capture != null)
				return false;
			lock (Channel.Sync)
				m_capture = new Capture(this, flags);
			return true;
		}

		public void Dispose()
		{
			lock (Channel.Sync)
			{
				if (Started)
					BassWasapi.Levels.Remove(Device);
				Started = false;
				m_capture?.Free();
				m_capture = null;
			}
		}

		/// <summary>
		/// The generated capture of one device; silence unless the handler is started.
		/// </summary>
		private sealed class Capture : Channel
		{
			private readonly BassWasapiHandler m_handler;
			private readonly Random m_random = new Random();
			private long m_position;

			public Capture(BassWasapiHandler handler, BASSFlag flags)
				: base(handler.m_freq, handler.NumChans, flags)
			{
				m_handler = handler;
			}

			protected override void _Produce(float[] buffer, int frames)
			{
				var peaks = new float[Chans];
				for (var f = 0; f < frames; f++, m_position++)
				{
					var t = (double) m_position / Freq;
					for (var c = 0; c < Chans; c++)
					{
						var sample = m_handler.Started ? _Signal(t, c) : 0f;
						buffer[f * Chans + c] = sample;
						peaks[c] = Math.Max(peaks[c], Math.Abs(sample));
					}
				}
				if (m_handler.Started)
					BassWasapi.Levels[m_handler.Device] = peaks;
			}

			/// <summary>
			/// Loopback: a four-note melody, fading per note. Stereo mic: a syllable-like 660 Hz tone on
			/// the left only. Mono mic: noise in bursts.
			/// </summary>
			private float _Signal(double t, int chan)
			{
				if (m_handler.m_info.IsLoopback)
				{
					var note = (int) (t * 2) % 4;
					var envelope = 1 - (t * 2 % 1) * 0.8;
					var pitch = new[] { 261.63, 329.63, 392.0, 523.25 }[note] * (chan == 0 ? 1 : 1.5);
					return (float) (0.6 * envelope * Math.Sin(2 * Math.PI * pitch * t));
				}
				var syllables = Math.Abs(Math.Sin(2 * Math.PI * 1.5 * t));
				if (Chans > 1)
					return chan == 0 ? (float) (0.5 * syllables * Math.Sin(2 * Math.PI * 660 * t)) : 0f;
				return (float) (0.3 * syllables * (m_random.NextDouble() * 2 - 1));
			}
		}
	}
}
