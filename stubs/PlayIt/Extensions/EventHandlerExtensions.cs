// Stand-in for the PlayIt framework: null-safe raising of events.
using System;

namespace PlayIt.Extensions
{
	public static class EventHandlerExtensions
	{
		public static void Fire(this EventHandler handler)
		{
			handler?.Invoke(null, EventArgs.Empty);
		}

		public static void Fire<T>(this EventHandler<T> handler, object sender, T args)
		{
			handler?.Invoke(sender, args);
		}
	}
}
