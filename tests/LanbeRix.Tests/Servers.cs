using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace LanbeRix.Tests
{
	/// <summary>
	/// Starts the stand-in platform server (stubs/PlatformServer) and icecast2 (stubs/icecast) once
	/// for the test run, on 127.0.0.1, and stops them when the run ends. Needs root for icecast2.
	/// </summary>
	internal static class Servers
	{
		public static readonly string Root = _FindRoot();
		private static readonly Lazy<string> s_platformUrl = new Lazy<string>(_StartPlatform);
		private static readonly Lazy<bool> s_icecast = new Lazy<bool>(_StartIcecast);

		/// <summary>The platform stand-in's base address; Env.PlatformUrl is pointed at it.</summary>
		public static string PlatformUrl
		{
			get
			{
				Env.PlatformUrl = s_platformUrl.Value;
				return s_platformUrl.Value;
			}
		}

		/// <summary>Makes sure icecast2 answers on 127.0.0.1:8000 (source port 8001).</summary>
		public static void StartIcecast() => _ = s_icecast.Value;

		private static string _StartPlatform()
		{
			var port = _FreePort();
			var url = $"http://127.0.0.1:{port}";
			_Start($"mono \"{Path.Combine(Root, "stubs/PlatformServer/bin/Debug/net48/PlatformServer.exe")}\" {port}");
			_WaitFor(url + "/");
			return url;
		}

		private static bool _StartIcecast()
		{
			if (!_Answers("http://127.0.0.1:8000/"))
			{
				_Start($"sh \"{Path.Combine(Root, "stubs/icecast/start.sh")}\"");
				_WaitFor("http://127.0.0.1:8000/");
			}
			return true;
		}

		/// <summary>
		/// The server is stopped once the test process is gone, however it ends.
		/// </summary>
		private static void _Start(string command)
		{
			var watch = $"{command} >/dev/null 2>&1 & child=$!; while kill -0 {Process.GetCurrentProcess().Id} 2>/dev/null; do sleep 1; done; kill $child";
			Process.Start(new ProcessStartInfo("sh", "-c '" + watch + "'") { UseShellExecute = false });
		}

		private static void _WaitFor(string url)
		{
			for (var i = 0; i < 60 && !_Answers(url); i++)
				Thread.Sleep(250);
		}

		private static bool _Answers(string url)
		{
			try
			{
				using (WebRequest.Create(url).GetResponse()) { }
				return true;
			}
			catch (WebException e)
			{
				return e.Response != null;
			}
		}

		private static int _FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		private static string _FindRoot()
		{
			var folder = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(folder, "LanbeRix.slnx")))
				folder = Path.GetDirectoryName(folder.TrimEnd('/'));
			return folder;
		}
	}
}
