// Stand-in for the PlayIt framework: the current time.
using NodaTime;

namespace PlayIt.Interfaces
{
	public interface IClock
	{
		Instant GetTime();
	}

	/// <summary>
	/// The system's clock. Not named SystemClock, which would clash with NodaTime.SystemClock in
	/// files that import both namespaces.
	/// </summary>
	public class SystemTimeClock : IClock
	{
		public Instant GetTime()
		{
			return NodaTime.SystemClock.Instance.GetCurrentInstant();
		}
	}
}
