// Stand-in for the PlayIt framework: work repeated on a background thread.
using System;
using System.Diagnostics;
using System.Threading;
using PlayIt.Common;

namespace PlayIt.Interfaces
{
	public interface IPeriodicTaskRunnerFactory
	{
		IPeriodicTaskRunner Create(int intervalMs, string name);
	}

	public interface IPeriodicTaskRunner
	{
		void Start(Action action);
	}

	/// <summary>
	/// Each runner has its own background thread, so runs never overlap and blocking HTTP or file
	/// work holds up nothing else. Runs start one interval apart (or back to back when one takes
	/// longer); one that throws is reported and the runner goes on.
	/// The first run is at once, so the 15 s station and schedule refresh, the stats, auto-connect
	/// and file-watcher loops show the state at start-up, not one period later; the hourly token
	/// refresh does nothing before sign-in anyway. Callers call Start in their constructors, and
	/// their first runs use only fields set before Start.
	/// </summary>
	public class PeriodicTaskRunnerFactory : IPeriodicTaskRunnerFactory
	{
		public IPeriodicTaskRunner Create(int intervalMs, string name)
		{
			return new PeriodicTaskRunner(intervalMs, name);
		}

		private sealed class PeriodicTaskRunner : IPeriodicTaskRunner
		{
			private readonly int m_intervalMs;
			private readonly string m_name;
			private Thread m_thread;

			public PeriodicTaskRunner(int intervalMs, string name)
			{
				m_intervalMs = intervalMs;
				m_name = name;
			}

			public void Start(Action action)
			{
				if (Interlocked.CompareExchange(ref m_thread, new Thread(() => _Run(action)) { IsBackground = true, Name = m_name }, null) != null)
					throw new InvalidOperationException($"Periodic task {m_name} is already started.");
				m_thread.Start();
			}

			private void _Run(Action action)
			{
				var stopwatch = Stopwatch.StartNew();
				while (true)
				{
					var started = stopwatch.ElapsedMilliseconds;
					try
					{
						action();
					}
					catch (Exception exception)
					{
						FailureReport.Write($"Periodic task {m_name}", exception);
					}
					var wait = m_intervalMs - (stopwatch.ElapsedMilliseconds - started);
					if (wait > 0)
						Thread.Sleep((int)wait);
				}
			}
		}
	}
}
