// Stand-in for the BASS audio library's MP3 encoder add-on (Un4seen.Bass.AddOn.EncMp3): hands the
// encoding on to Debian's lame, fed with the channel's PCM as raw 16-bit little-endian samples.
using System;
using System.Linq;
using Un4seen.Bass.AddOn.Enc;

namespace Un4seen.Bass.AddOn.EncMp3
{
	/// <summary>
	/// MP3 encoders on a channel.
	/// </summary>
	public static class BassEnc_Mp3
	{
		/// <summary>
		/// Starts lame with the given LAME options (e.g. "-r -s 44100 -b 128 -"), reading the channel's
		/// PCM on stdin and writing MP3 to stdout; returns the encoder handle, 0 on failure.
		/// </summary>
		public static int BASS_Encode_MP3_Start(int handle, string options, BASSEncode flags, ENCODEPROC proc, IntPtr user)
		{
			// A lone "-" names stdin as input; it is given once, at the end, with stdout as output.
			var args = (options ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Where(o => o != "-").ToList();
			if (!args.Contains("-r"))
				args.Insert(0, "-r");
			if (!args.Contains("-s"))
			{
				int freq;
				lock (Channel.Sync)
					freq = Channel.Get(handle)?.Freq ?? 44100;
				args.AddRange(new[] { "-s", freq.ToString() });
			}
			args.AddRange(new[] { "--bitwidth", "16", "--signed", "--little-endian", "--quiet", "--flush", "-", "-" });
			return Encoder.Start(handle, "lame", string.Join(" ", args))?.Handle ?? 0;
		}
	}
}
