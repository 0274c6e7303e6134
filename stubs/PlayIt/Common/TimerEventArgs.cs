// Stand-in for the PlayIt framework: the arguments of a timer tick.
using System;

namespace PlayIt.Common
{
	public class TimerEventArgs : EventArgs
	{
	}
}
