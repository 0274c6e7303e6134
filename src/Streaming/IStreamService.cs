using System;

namespace LanbeRix.Streaming
{
    /// <summary>
    /// Connects to and disconnects from the live stream and reports its levels.
    /// </summary>
    public interface IStreamService
    {
        void Disconnect();
        void Connect();
        bool IsConnected();
        bool IsConnecting();

        event EventHandler StateChanged;

        float[] GetLevels();
        float GetMicLevel();

        /// <summary>
        /// Get or set whether the mic channel is active
        /// </summary>
        bool GetMicLive();
        void SetMicLive(bool micLive);

        /// <summary>
        /// Get or set whether to connect to the stream automatically, whenever we next can
        /// </summary>
        bool GetConnectAutomatically();
        void SetConnectAutomatically(bool value);

        /// <summary>
        /// Returns whether the track text was sent.
        /// </summary>
        bool SendTrackInformation(string text);
    }
}
