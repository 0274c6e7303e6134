// Stand-in for the PlayIt framework: the repeating timer behind MultimediaTimer and TimerFactory.
using System;
using System.Collections.Generic;
using System.Threading;

namespace PlayIt.Common
{
	/// <summary>
	/// Calls its handlers every interval on a thread-pool thread, the first time one interval after
	/// Start. A tick that comes while the last one still runs is skipped, so handlers never overlap,
	/// and a handler that throws is reported without stopping the others. Started tickers are held
	/// here until Stop, as callers often keep no reference after Start.
	/// </summary>
	internal sealed class IntervalTicker
	{
		private static readonly List<IntervalTicker> m_started = new List<IntervalTicker>();

		private readonly int m_intervalMs;
		private readonly object m_lock = new object();
		private (string What, Action Call)[] m_handlers = new (string, Action)[0];
		private Timer m_timer;
		private int m_busy;

		public IntervalTicker(int intervalMs)
		{
			if (intervalMs <= 0)
				throw new ArgumentOutOfRangeException(nameof(intervalMs));
			m_intervalMs = intervalMs;
		}

		public void Add(string what, Action call)
		{
			lock (m_lock)
			{
				var handlers = new List<(string, Action)>(m_handlers) { (what, call) };
				m_handlers = handlers.ToArray();
			}
		}

		public void Start()
		{
			lock (m_started)
			{
				if (m_timer != null)
					return;
				m_started.Add(this);
				m_timer = new Timer(_Tick, null, m_intervalMs, m_intervalMs);
			}
		}

		public void Stop()
		{
			lock (m_started)
			{
				m_timer?.Dispose();
				m_timer = null;
				m_started.Remove(this);
			}
		}

		private void _Tick(object state)
		{
			if (Interlocked.Exchange(ref m_busy, 1) == 1)
				return;
			try
			{
				foreach (var handler in Volatile.Read(ref m_handlers))
				{
					try
					{
						handler.Call();
					}
					catch (Exception exception)
					{
						FailureReport.Write(handler.What, exception);
					}
				}
			}
			finally
			{
				Volatile.Write(ref m_busy, 0);
			}
		}
	}
}
