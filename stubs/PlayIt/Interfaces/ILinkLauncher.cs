// Stand-in for the PlayIt framework: opening a URL in the system's browser.
using System;
using System.Diagnostics;
using System.Threading;
using PlayIt.Common;

namespace PlayIt.Interfaces
{
	public interface ILinkLauncher
	{
		void Launch(string url);
	}

	/// <summary>
	/// On Windows the shell opens the URL; on Unix (Mono) xdg-open does. A failure to start, or
	/// xdg-open exiting with an error, is reported to Console.Error and Trace, not thrown.
	/// </summary>
	public class LinkLauncher : ILinkLauncher
	{
		public void Launch(string url)
		{
			try
			{
				if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
					_LaunchWithXdgOpen(url);
				else
					Process.Start(new ProcessStartInfo(url) { UseShellExecute = true })?.Dispose();
			}
			catch (Exception exception)
			{
				FailureReport.Write($"Opening {url}", exception);
			}
		}

		private static void _LaunchWithXdgOpen(string url)
		{
			// The URL is one quoted argument; a quote inside it is percent-encoded.
			var info = new ProcessStartInfo("xdg-open", "\"" + url.Replace("\"", "%22") + "\"") { UseShellExecute = false };
			var process = Process.Start(info);
			// xdg-open may wait for the browser, so its exit code is checked on a background thread.
			new Thread(() =>
			{
				using (process)
				{
					process.WaitForExit();
					if (process.ExitCode != 0)
						FailureReport.Write($"Opening {url}", new InvalidOperationException($"xdg-open exited with code {process.ExitCode}."));
				}
			}) { IsBackground = true }.Start();
		}
	}
}
