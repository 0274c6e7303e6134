/*
 * Test doubles that the tests give to the program's screens and services in place of a browser, a
 * message box, the station API, the stream and the audio inputs. RecordingLauncher and
 * AnsweringMessages only keep a record of what they were given. EditedStationApi and
 * RecordedInputs pass each call through to a real service, changing or noting it on the way.
 * SwitchedStream does nothing except hold a connection flag that the test sets. Each instance
 * keeps its own record, and a test reads that record after driving the code under test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using PlayIt.Interfaces;
using PlayIt.Mobile;
using LanbeRix.Api;
using LanbeRix.Streaming;

namespace LanbeRix.Tests
{
	/// <summary>Records the URLs instead of opening a browser.</summary>
	internal sealed class RecordingLauncher : ILinkLauncher
	{
		/// <summary>
		/// URLs are appended in call order and are never cleared, so a URL launched twice appears
		/// twice.
		/// </summary>
		public List<string> Urls { get; } = new List<string>();

		public void Launch(string url)
		{
			Urls.Add(url);
		}
	}

	/// <summary>Presses the button with the given label, if the message offers it; else closes.</summary>
	internal sealed class AnsweringMessages : ICanShowMessage
	{
		/// <summary>
		/// The label to press. If a message does not offer it (for example "No" on a message with
		/// only "Yes"), ShowMessage returns null, as if the message were closed.
		/// </summary>
		private readonly string m_answer;

		public AnsweringMessages(string answer)
		{
			m_answer = answer;
		}

		/// <summary>
		/// Counts every call, whether it was answered or closed, so a test can check that a
		/// question was or was not asked.
		/// </summary>
		public int Asked { get; private set; }

		public string ShowMessage(ShowMessageEventArgs args)
		{
			Asked++;
			// Labels are compared by plain string equality. With buttons "Yes" and "No", an answer
			// of "No" returns "No" and an answer of "OK" returns null.
			return args.Buttons.Contains(m_answer) ? m_answer : null;
		}
	}

	/// <summary>The platform's station list, edited on its way to the session.</summary>
	internal sealed class EditedStationApi : ITorveVanApiService
	{
		/// <summary>
		/// m_api is the real service. m_edit receives its whole list, and whatever m_edit returns
		/// is what the session sees.
		/// </summary>
		private readonly ITorveVanApiService m_api;
		private readonly Func<List<StationApiDto>, List<StationApiDto>> m_edit;

		public EditedStationApi(ITorveVanApiService api, Func<List<StationApiDto>, List<StationApiDto>> edit)
		{
			m_api = api;
			m_edit = edit;
		}

		/// <summary>
		/// Each call fetches and edits the list again; nothing is cached.
		/// </summary>
		public List<StationApiDto> GetStations() => m_edit(m_api.GetStations());

		/// <summary>
		/// Schedules pass through unedited.
		/// </summary>
		public ScheduleApiDto GetSchedule(string stationId, Instant startTime, Instant endTime) => m_api.GetSchedule(stationId, startTime, endTime);
	}

	/// <summary>A stream whose connection the test sets; it does nothing else.</summary>
	internal sealed class SwitchedStream : IStreamService
	{
		/// <summary>
		/// The test may set this at any time; Connect and Disconnect only flip it.
		/// </summary>
		public bool Connected { get; set; }

		/// <summary>
		/// The accessors discard handlers, so subscribers are never told when Connected changes.
		/// </summary>
		public event EventHandler StateChanged { add { } remove { } }

		public void Disconnect() => Connected = false;
		public void Connect() => Connected = true;
		public bool IsConnected() => Connected;
		public bool IsConnecting() => false;
		/// <summary>
		/// Returns a new two-element array of zeros on each call.
		/// </summary>
		public float[] GetLevels() => new float[2];
		public float GetMicLevel() => 0;
		public bool GetMicLive() => false;
		public void SetMicLive(bool micLive) { }
		public bool GetConnectAutomatically() => false;
		public void SetConnectAutomatically(bool value) { }
		public bool SendTrackInformation(string text) => false;
	}

	/// <summary>Passes everything to the real inputs and records the devices last set.</summary>
	internal sealed class RecordedInputs : IAudioInputService
	{
		/// <summary>
		/// Each instance opens its own real AudioInputService.
		/// </summary>
		private readonly IAudioInputService m_inputs = new AudioInputService();

		/// <summary>As "music 1, microphone 2"; an unset device is blank.</summary>
		public string Set { get; private set; }

		public void SetInputDevices(int? musicDevice, int? microphoneDevice)
		{
			// Set is recorded before the call is forwarded. A null device interpolates as nothing,
			// so (1, null) gives "music 1, microphone ".
			Set = $"music {musicDevice}, microphone {microphoneDevice}";
			m_inputs.SetInputDevices(musicDevice, microphoneDevice);
		}

		/// <summary>
		/// Subscriptions are forwarded, so handlers attach directly to the real service's events.
		/// </summary>
		public event EventHandler InputsChanging { add => m_inputs.InputsChanging += value; remove => m_inputs.InputsChanging -= value; }
		public event EventHandler InputsChanged { add => m_inputs.InputsChanged += value; remove => m_inputs.InputsChanged -= value; }

		public int GetMusicOutputChannel() => m_inputs.GetMusicOutputChannel();
		public int GetMicrophoneOutputChannel() => m_inputs.GetMicrophoneOutputChannel();
		public (float left, float right) GetMusicLevels() => m_inputs.GetMusicLevels();
		public (float left, float right) GetMicrophoneLevels(bool micLive) => m_inputs.GetMicrophoneLevels(micLive);
		public IEnumerable<InputDeviceInfo> GetInputDevices() => m_inputs.GetInputDevices();
		public IEnumerable<InputDeviceInfo> GetMicInputDevices() => m_inputs.GetMicInputDevices();
		public bool GetMicLive() => m_inputs.GetMicLive();
		public void SetMicLive(bool micLive, float duckLevel) => m_inputs.SetMicLive(micLive, duckLevel);
		public bool GetMicrophoneIsSet() => m_inputs.GetMicrophoneIsSet();
	}
}
