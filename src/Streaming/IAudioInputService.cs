/*
 * Audio input contract for choosing music and microphone devices and reading each input's left and
 * right levels. It also toggles the live microphone with a duck level, and raises events before
 * and after the inputs change.
 */
using System;
using System.Collections.Generic;

namespace LanbeRix.Streaming
{
    public interface IAudioInputService
    {
        int GetMusicOutputChannel();
        int GetMicrophoneOutputChannel();

        (float left, float right) GetMusicLevels();
        (float left, float right) GetMicrophoneLevels(bool micLive);

        event EventHandler InputsChanging;
        event EventHandler InputsChanged;
        IEnumerable<InputDeviceInfo> GetInputDevices();
        void SetInputDevices(int? musicDevice, int? microphoneDevice);
        bool GetMicLive();
        void SetMicLive(bool micLive, float duckLevel);
        IEnumerable<InputDeviceInfo> GetMicInputDevices();
        bool GetMicrophoneIsSet();
    }
}
