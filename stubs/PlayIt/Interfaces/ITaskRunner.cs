// Stand-in for the PlayIt framework: running work off the caller's thread.
using System;
using System.Threading;
using PlayIt.Common;

namespace PlayIt.Interfaces
{
	public interface ITaskRunner
	{
		void Execute(Action action);
	}

	/// <summary>
	/// Runs each action on the thread pool. An exception thrown inside is reported to
	/// Console.Error and Trace and does not end the program.
	/// </summary>
	public class TaskRunner : ITaskRunner
	{
		public void Execute(Action action)
		{
			ThreadPool.QueueUserWorkItem(state =>
			{
				try
				{
					action();
				}
				catch (Exception exception)
				{
					FailureReport.Write($"Task {action.Method.DeclaringType?.Name}.{action.Method.Name}", exception);
				}
			});
		}
	}
}
