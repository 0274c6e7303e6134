/*
 * Lists enabled WASAPI input devices, then opens the chosen music and microphone devices as
 * decoding streams for a mixer elsewhere to pull from. The device list is built once, on first
 * use, and cached. Changing devices rebuilds only the side that changed and is wrapped in
 * InputsChanging and InputsChanged, so subscribers can detach the old output channels before they
 * are disposed and attach the new ones afterwards. The microphone stream gets two DSPs,
 * left-to-both and mute, and the mute follows the mic-live flag even when that flag was set before
 * a microphone existed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlayIt.Extensions;
using Un4seen.Bass;
using Un4seen.BassWasapi;

namespace LanbeRix.Streaming
{
	internal class AudioInputService : IAudioInputService
	{
		private BassWasapiHandler m_wasapiHandlerMusic;
		private BassWasapiHandler m_wasapiHandlerMic;
		private DSP_Left m_dspMono;
		private DSP_ToggleMute m_dspToggleMicMute;
		private bool m_micLive;

		/// <summary>
		/// Lazy enumerates the device infos once, and ToList fixes the result, so devices plugged
		/// in later do not appear.
		/// </summary>
		private readonly Lazy<IList<InputDeviceInfo>> m_inputDevices = new Lazy<IList<InputDeviceInfo>>(() => _GetInputDevices().ToList());

		private int? m_currentMusicDevice;
		private int? m_currentMicrophoneDevice;

		public IEnumerable<InputDeviceInfo> GetInputDevices()
		{
			return m_inputDevices.Value;
		}

		public IEnumerable<InputDeviceInfo> GetMicInputDevices()
		{
			// Loopback entries capture playback output, so they are left out of the microphone
			// choices.
			return GetInputDevices().Where(o => !o.IsLoopback);
		}

		public bool GetMicrophoneIsSet()
		{
			return m_wasapiHandlerMic != null;
		}

		public void SetInputDevices(int? musicDevice, int? microphoneDevice)
		{
			// Equal values on both sides mean nothing needs rebuilding, and neither event fires.
			if (m_currentMusicDevice == musicDevice && m_currentMicrophoneDevice == microphoneDevice)
			{
				return;
			}

			// Fired before any handler is disposed, so subscribers can still read the old output
			// channels and remove them from the mixer.
			InputsChanging.Fire();
			
			if (m_currentMusicDevice != musicDevice)
			{
				m_currentMusicDevice = musicDevice;
				m_wasapiHandlerMusic?.Dispose();
				if (musicDevice != null)
				{
					// Shared mode, and zeros for frequency, channels, buffer and period, which
					// lets the handler use the device defaults.
					m_wasapiHandlerMusic = new BassWasapiHandler(musicDevice.Value, false, 0, 0, 0f, 0f);
					m_wasapiHandlerMusic.Init(false);
					m_wasapiHandlerMusic.Start();
					// The decode flag turns OutputChannel into a decoding stream with no playback
					// of its own; it is what gets added to the mixer.
					m_wasapiHandlerMusic.SetFullDuplex(0, BASSFlag.BASS_STREAM_DECODE, true);
				}
				else
				{
					m_wasapiHandlerMusic = null;
				}
			}

			if (m_currentMicrophoneDevice != microphoneDevice)
			{
				m_currentMicrophoneDevice = microphoneDevice;
				m_wasapiHandlerMic?.Dispose();
				// The DSPs are attached to the old mic output channel, so they are disposed
				// together with its handler.
				m_dspMono?.Dispose();
				m_dspToggleMicMute?.Dispose();
				if (microphoneDevice != null)
				{
					m_wasapiHandlerMic = new BassWasapiHandler(microphoneDevice.Value, false, 0, 0, 0f, 0f);
					m_wasapiHandlerMic.Init(false);
					m_wasapiHandlerMic.Start();
					m_wasapiHandlerMic.SetFullDuplex(0, BASSFlag.BASS_STREAM_DECODE, true);
					m_dspMono = new DSP_Left(m_wasapiHandlerMic.OutputChannel, 100);
					// Mute starts from m_micLive, so a live state chosen before the microphone was
					// set still applies.
					m_dspToggleMicMute = new DSP_ToggleMute(m_wasapiHandlerMic.OutputChannel, 100)
					{
						Mute = !m_micLive
					};
				}
				else
				{
					m_wasapiHandlerMic = null;
					m_dspMono = null;
					m_dspToggleMicMute = null;
				}
			}

			// Fired after the new handlers exist, so subscribers see the new output channels.
			InputsChanged.Fire();
		}

		public bool GetMicLive()
		{
			return m_micLive;
		}

		public void SetMicLive(bool micLive, float duckLevel)
		{
			m_micLive = micLive;
			if (m_dspToggleMicMute != null)
			{
				m_dspToggleMicMute.Mute = !micLive;
			}
			if (m_wasapiHandlerMusic != null)
			{
				// Slides the music volume over 500 ms, down to duckLevel while the mic is live and
				// back to full volume otherwise. For example, duckLevel 0.3 fades the music to
				// 30%.
				Bass.BASS_ChannelSlideAttribute(m_wasapiHandlerMusic.OutputChannel, BASSAttribute.BASS_ATTRIB_VOL, micLive ? duckLevel : 1, 500);
			}
		}

		public int GetMusicOutputChannel()
		{
			// 0 stands for "no channel" when no device is set.
			return m_wasapiHandlerMusic?.OutputChannel ?? 0;
		}

		public int GetMicrophoneOutputChannel()
		{
			return m_wasapiHandlerMic?.OutputChannel ?? 0;
		}

		public event EventHandler InputsChanging;

		public event EventHandler InputsChanged;

		public (float left, float right) GetMusicLevels()
		{
			return _GetLevels(m_wasapiHandlerMusic);
		}

		public (float left, float right) GetMicrophoneLevels(bool micLive)
		{
			// A muted mic reports silence even though the device still captures sound.
			if (!micLive)
			{
				return (0, 0);
			}
			return _GetLevels(m_wasapiHandlerMic);
		}

		private static (float left, float right) _GetLevels(BassWasapiHandler handler)
		{
			if (handler == null)
			{
				return (0, 0);
			}

			var channelIndex = 0;
			// A mono device has no second channel, so both sides read channel 0 and show the same
			// level.
			if (handler.NumChans >= 2)
			{
				channelIndex = 1;
			}

			return (BassWasapi.BASS_WASAPI_GetDeviceLevel(handler.Device, 0),
					BassWasapi.BASS_WASAPI_GetDeviceLevel(handler.Device, channelIndex));
		}

		private static IEnumerable<InputDeviceInfo> _GetInputDevices()
		{
			var deviceInfos = BassWasapi.BASS_WASAPI_GetDeviceInfos();

			for (var index = 0; index < deviceInfos.Length; index++)
			{
				var deviceInfo = deviceInfos[index];
				// Index is the position in the full WASAPI array, including skipped devices, so it
				// stays a valid device number for BassWasapiHandler.
				if (deviceInfo.IsInput && deviceInfo.IsEnabled)
				{
					yield return new InputDeviceInfo
					{
						Index = index,
						Name = deviceInfo.name,
						Id = deviceInfo.id,
						IsLoopback = deviceInfo.IsLoopback,
					};
				}
			}
		}
	}
}
