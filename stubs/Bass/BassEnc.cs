// Stand-in for the BASS audio library's encoder add-on (Un4seen.Bass.AddOn.Enc): an encoder is an
// external encoder process (Debian's lame) fed with a channel's PCM; casting is the SHOUTcast v1
// source protocol (password on port+1, icy headers, then the encoder's output).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Un4seen.Bass.AddOn.Enc
{
	/// <summary>
	/// Encoder control and casting; handle 0 is no encoder and fails.
	/// </summary>
	public static class BassEnc
	{
		public const string BASS_ENCODE_TYPE_MP3 = "audio/mpeg";

		/// <summary>
		/// Stops the encoder process and closes its cast connection.
		/// </summary>
		public static bool BASS_Encode_Stop(int handle)
		{
			var encoder = Encoder.Get(handle);
			encoder?.Stop();
			return encoder != null;
		}

		/// <summary>
		/// PLAYING while the encoder's cast connection is alive (a dropped one stops the encoder).
		/// </summary>
		public static BASSActive BASS_Encode_IsActive(int handle)
		{
			return Encoder.Get(handle)?.IsCasting == true ? BASSActive.BASS_ACTIVE_PLAYING : BASSActive.BASS_ACTIVE_STOPPED;
		}

		/// <summary>
		/// Connects to a SHOUTcast v1 server ("host:port"; the source port is port+1) and starts
		/// sending the encoder's output. On failure the encoder goes on running; the caller stops it.
		/// </summary>
		public static bool BASS_Encode_CastInit(int handle, string server, string pass, string content, string name, string url,
			string genre, string desc, string headers, int bitrate, bool pub)
		{
			return Encoder.Get(handle)?.Cast(server, pass, content, name, url, genre, desc, headers, bitrate, pub) == true;
		}

		/// <summary>
		/// Sets the stream title through the server's admin.cgi (mode=updinfo); true if it answered 2xx.
		/// </summary>
		public static bool BASS_Encode_CastSetTitle(int handle, string title, string url)
		{
			return Encoder.Get(handle)?.SetTitle(title, url) == true;
		}
	}

	[Flags]
	public enum BASSEncode
	{
		BASS_ENCODE_NOHEAD = 1,
		BASS_ENCODE_CAST_NOLIMIT = 0x1000,
	}

	/// <summary>
	/// Would receive the encoded output; not called here (the program passes null).
	/// </summary>
	public delegate void ENCODEPROC(int handle, int channel, IntPtr buffer, int length, IntPtr user);

	/// <summary>
	/// One encoder process on a channel: the channel's blocks go as 16-bit PCM to its stdin, its
	/// stdout to the cast connection (dropped until there is one).
	/// </summary>
	internal sealed class Encoder
	{
		private static readonly ConcurrentDictionary<int, Encoder> s_encoders = new ConcurrentDictionary<int, Encoder>();

		private readonly Channel m_channel;
		private readonly Process m_process;
		private readonly BlockingCollection<byte[]> m_pcm = new BlockingCollection<byte[]>(100);
		private readonly object m_castLock = new object();
		private TcpClient m_cast;
		private string m_server;
		private string m_password;

		private Encoder(Channel channel, Process process)
		{
			m_channel = channel;
			m_process = process;
			Handle = Channel.NewHandle();
			new Thread(_WriteLoop) { IsBackground = true, Name = "Encoder input " + Handle }.Start();
			new Thread(_ReadLoop) { IsBackground = true, Name = "Encoder output " + Handle }.Start();
			s_encoders[Handle] = this;
			channel.Taps += _Feed;
		}

		public int Handle { get; }

		public static Encoder Get(int handle) => s_encoders.TryGetValue(handle, out var e) ? e : null;

		/// <summary>
		/// Starts fileName with arguments on the channel; null if either is missing.
		/// </summary>
		public static Encoder Start(int channel, string fileName, string arguments)
		{
			lock (Channel.Sync)
			{
				var source = Channel.Get(channel);
				if (source == null)
					return null;
				try
				{
					var process = Process.Start(new ProcessStartInfo(fileName, arguments)
					{
						UseShellExecute = false,
						RedirectStandardInput = true,
						RedirectStandardOutput = true,
						RedirectStandardError = true,
					});
					if (process == null)
						return null;
					process.BeginErrorReadLine();
					return new Encoder(source, process);
				}
				catch (Exception e)
				{
					Trace.WriteLine(e);
					return null;
				}
			}
		}

		public bool IsCasting
		{
			get
			{
				lock (m_castLock)
				{
					var socket = m_cast?.Client;
					if (socket == null)
						return false;
					try
					{
						// Readable with nothing to read: the server closed the connection. Anything
						// the server sent (the rest of its OK2 answer) is skipped.
						if (!socket.Poll(0, SelectMode.SelectRead))
							return true;
						if (socket.Available > 0)
							return socket.Receive(new byte[socket.Available]) > 0;
					}
					catch (Exception)
					{
					}
				}
				Stop();
				return false;
			}
		}

		public bool Cast(string server, string pass, string content, string name, string url, string genre, string desc,
			string headers, int bitrate, bool pub)
		{
			var colon = server?.LastIndexOf(':') ?? -1;
			if (colon < 0 || !int.TryParse(server.Substring(colon + 1), out var port) || m_cast != null)
				return false;
			var client = new TcpClient { NoDelay = true, SendTimeout = 5000, ReceiveTimeout = 5000 };
			try
			{
				if (!client.ConnectAsync(server.Substring(0, colon), port + 1).Wait(5000))
					throw new TimeoutException();
				var stream = client.GetStream();
				_Send(stream, pass + "\r\n");
				if (!_ReadLine(stream).StartsWith("OK2"))
					throw new IOException("Password refused");
				var fields = new[] { "content-type", content, "icy-name", name, "icy-url", url, "icy-genre", genre,
					"icy-description", desc, "icy-br", bitrate.ToString(), "icy-pub", pub ? "1" : "0" };
				var head = new StringBuilder();
				for (var i = 0; i < fields.Length; i += 2)
				{
					if (fields[i + 1] != null)
						head.Append(fields[i]).Append(':').Append(fields[i + 1]).Append("\r\n");
				}
				if (!string.IsNullOrEmpty(headers))
					head.Append(headers.EndsWith("\r\n") ? headers : headers + "\r\n");
				_Send(stream, head.Append("\r\n").ToString());
				lock (m_castLock)
				{
					m_cast = client;
					m_server = server;
					m_password = pass;
				}
				return true;
			}
			catch (Exception e)
			{
				Trace.WriteLine(e);
				client.Close();
				return false;
			}
		}

		public bool SetTitle(string title, string url)
		{
			string server, password;
			lock (m_castLock)
			{
				server = m_server;
				password = m_password;
			}
			if (server == null)
				return false;
			var query = $"http://{server}/admin.cgi?pass={_Escape(password)}&mode=updinfo&song={_Escape(title)}";
			if (url != null)
				query += "&url=" + _Escape(url);
			try
			{
				var request = (HttpWebRequest) WebRequest.Create(query);
				request.Proxy = null;
				request.Timeout = 5000;
				using (var response = (HttpWebResponse) request.GetResponse())
					return (int) response.StatusCode / 100 == 2;
			}
			catch (WebException)
			{
				return false;
			}
		}

		public void Stop()
		{
			if (!s_encoders.TryRemove(Handle, out _))
				return;
			lock (Channel.Sync)
				m_channel.Taps -= _Feed;
			m_pcm.CompleteAdding();
			lock (m_castLock)
			{
				m_cast?.Close();
				m_cast = null;
				m_server = null;
			}
			try
			{
				m_process.Kill();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Converts a block to 16-bit little-endian PCM and queues it (dropped if the queue is full).
		/// </summary>
		private void _Feed(float[] samples, int count)
		{
			var bytes = new byte[count * 2];
			for (var i = 0; i < count; i++)
			{
				var value = (short) (Math.Max(-1f, Math.Min(1f, samples[i])) * short.MaxValue);
				bytes[i * 2] = (byte) value;
				bytes[i * 2 + 1] = (byte) (value >> 8);
			}
			if (!m_pcm.IsAddingCompleted)
				m_pcm.TryAdd(bytes);
		}

		private void _WriteLoop()
		{
			try
			{
				var input = m_process.StandardInput.BaseStream;
				foreach (var block in m_pcm.GetConsumingEnumerable())
				{
					input.Write(block, 0, block.Length);
					input.Flush();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Passes the encoder's output on; a failed cast write, or the process ending, stops it.
		/// </summary>
		private void _ReadLoop()
		{
			var buffer = new byte[4096];
			try
			{
				var output = m_process.StandardOutput.BaseStream;
				int count;
				while ((count = output.Read(buffer, 0, buffer.Length)) > 0)
				{
					lock (m_castLock)
						m_cast?.GetStream().Write(buffer, 0, count);
				}
			}
			catch (Exception)
			{
			}
			Stop();
		}

		/// <summary>
		/// URL-encodes text as ISO-8859-1, the encoding SHOUTcast v1 servers read it in.
		/// </summary>
		private static string _Escape(string text)
		{
			return string.Concat(Encoding.GetEncoding(28591).GetBytes(text ?? "")
				.Select(b => b < 128 && char.IsLetterOrDigit((char) b) ? ((char) b).ToString() : $"%{b:X2}"));
		}

		private static void _Send(Stream stream, string text)
		{
			var bytes = Encoding.UTF8.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		private static string _ReadLine(Stream stream)
		{
			var line = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0 && b != '\n' && line.Length < 1024)
			{
				if (b != '\r')
					line.Append((char) b);
			}
			if (b < 0 && line.Length == 0)
				throw new EndOfStreamException();
			return line.ToString();
		}
	}
}
