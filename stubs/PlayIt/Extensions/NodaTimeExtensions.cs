// Stand-in for the PlayIt framework: short ways to write NodaTime durations.
using NodaTime;

namespace PlayIt.Extensions
{
	public static class NodaTimeExtensions
	{
		public static Duration Seconds(this int seconds)
		{
			return Duration.FromSeconds(seconds);
		}

		public static Duration Minutes(int minutes)
		{
			return Duration.FromMinutes(minutes);
		}

		public static Duration Hours(int hours)
		{
			return Duration.FromHours(hours);
		}
	}
}
