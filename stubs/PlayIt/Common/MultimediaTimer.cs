// Stand-in for the PlayIt framework: a fast repeating timer for redraws.
using System;
using PlayIt.Drawing;

namespace PlayIt.Common
{
	/// <summary>
	/// Calls its handlers every interval on a background thread (a thread-pool timer rather than
	/// the Windows multimedia timer, so it also runs under Mono); see IntervalTicker. Handlers
	/// that touch controls must marshal to the UI thread themselves.
	/// </summary>
	public class MultimediaTimer
	{
		private readonly IntervalTicker m_ticker;

		public MultimediaTimer(int intervalMs)
		{
			m_ticker = new IntervalTicker(intervalMs);
		}

		public void AddHandler(object owner, TimerChangeReasons reason, EventHandler handler)
		{
			m_ticker.Add($"{owner?.GetType().Name} {reason} handler", () => handler(this, EventArgs.Empty));
		}

		public void Start()
		{
			m_ticker.Start();
		}

		public void Stop()
		{
			m_ticker.Stop();
		}
	}
}
