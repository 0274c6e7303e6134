// Stand-in for the PlayIt framework: repeating timers with named handlers.
using System;
using PlayIt.Common;

namespace PlayIt.Interfaces
{
	public interface ITimerFactory
	{
		ITimer Create(int intervalMs);
	}

	public interface ITimer
	{
		void AddHandler(object owner, string name, EventHandler<TimerEventArgs> handler);
		void Start();
	}

	/// <summary>
	/// Timers made here call their handlers every interval on a background (thread-pool) thread,
	/// the first time one interval after Start; a tick is skipped while the previous one still runs.
	/// </summary>
	public class TimerFactory : ITimerFactory
	{
		public ITimer Create(int intervalMs)
		{
			return new IntervalTimer(intervalMs);
		}

		private sealed class IntervalTimer : ITimer
		{
			private readonly IntervalTicker m_ticker;

			public IntervalTimer(int intervalMs)
			{
				m_ticker = new IntervalTicker(intervalMs);
			}

			public void AddHandler(object owner, string name, EventHandler<TimerEventArgs> handler)
			{
				m_ticker.Add($"Timer {owner?.GetType().Name}.{name}", () => handler(this, new TimerEventArgs()));
			}

			public void Start()
			{
				m_ticker.Start();
			}
		}
	}
}
