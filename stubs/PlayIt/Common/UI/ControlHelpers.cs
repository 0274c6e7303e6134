// Stand-in for the PlayIt framework: registration with the application message loop.
using System.Windows.Forms;

namespace PlayIt.Common.UI
{
	public static class ControlHelpers
	{
		/// <summary>The filter sees every message the application loop dispatches.</summary>
		public static void AddMessageFilter(IMessageFilter filter)
		{
			Application.AddMessageFilter(filter);
		}
	}
}
