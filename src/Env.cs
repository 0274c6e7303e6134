using System;

namespace LanbeRix
{
	/// <summary>
	/// Values that depend on where the broadcaster runs.
	/// </summary>
	public static class Env
	{
		/// <summary>
		/// The longest stream title, in characters, that is sent to the stream server.
		/// </summary>
		public const int MaxMetadataLength = 128;

		/// <summary>
		/// When false, a lone station is selected by itself and an empty or failed station
		/// list signs out.
		/// </summary>
		public static bool RequireStationSelection { get; set; }

		/// <summary>
		/// Base address of the platform's sign-in service and station API. LANBERIX_PLATFORM_URL
		/// points it at another server, such as the stand-in in stubs/.
		/// </summary>
		public static string PlatformUrl { get; set; } = Environment.GetEnvironmentVariable("LANBERIX_PLATFORM_URL") ?? "https://studio.broadcast-platform.example";
	}
}
