// Stand-in for the PlayIt framework: running UI work on a control's own thread.
using System;
using System.Windows.Forms;

namespace PlayIt.Common.Utils.Extensions
{
	public static class ControlThreadExtensions
	{
		/// <summary>
		/// Posts the action to the UI thread (BeginInvoke on the control, or its nearest ancestor
		/// with a handle) when called from another thread; otherwise runs it at once, unless the
		/// control is disposed.
		/// </summary>
		public static void OnUiThread(this Control control, Action action)
		{
			// A disposed control shows nothing more.
			if (control.IsDisposed)
				return;
			var owner = control;
			while (owner != null && !owner.IsHandleCreated)
				owner = owner.Parent;
			if (owner != null && !owner.IsDisposed && owner.InvokeRequired)
			{
				try
				{
					owner.BeginInvoke(action);
				}
				catch (InvalidOperationException)
				{
					// The handle went away meanwhile: nothing left to update.
				}
				return;
			}
			action();
		}
	}
}
