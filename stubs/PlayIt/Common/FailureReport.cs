// Stand-in for the PlayIt framework: where background failures are reported.
using System;
using System.Diagnostics;
using System.Threading;

namespace PlayIt.Common
{
	internal static class FailureReport
	{
		/// <summary>
		/// Thread aborts (Mono ends background threads this way at exit) are not failures.
		/// </summary>
		public static void Write(string what, Exception exception)
		{
			if (exception is ThreadAbortException)
				return;
			var text = $"PlayIt: {what} failed: {exception}";
			Console.Error.WriteLine(text);
			Trace.TraceError(text);
		}
	}
}
