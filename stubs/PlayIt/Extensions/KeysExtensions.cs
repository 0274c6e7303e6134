// Stand-in for the PlayIt framework: comparing WinForms key values.
using System.Windows.Forms;

namespace PlayIt.Extensions
{
	public static class KeysExtensions
	{
		/// <summary>
		/// When other names no modifier, only the key codes are compared (key codes taken from a
		/// message's WParam carry none); otherwise key and modifiers must both be equal.
		/// </summary>
		public static bool Matches(this Keys key, Keys other)
		{
			if ((other & Keys.Modifiers) == Keys.None)
				return (key & Keys.KeyCode) == (other & Keys.KeyCode);
			return key == other;
		}
	}
}
