// Stand-in for the PlayIt framework: event arguments carrying one value.
using System;

namespace PlayIt.Mobile
{
	public class EventArgs<T> : EventArgs
	{
		public EventArgs(T value)
		{
			Value = value;
		}

		public T Value { get; }
	}
}
