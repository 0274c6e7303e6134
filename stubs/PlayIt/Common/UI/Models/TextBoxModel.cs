// Stand-in for the PlayIt framework: the model of a one-line text box.
using System.Windows.Forms;
using PlayIt.Changeable;

namespace PlayIt.Common.UI.Models
{
	/// <summary>
	/// The bound box writes typed text to Text and hands each key press to PressKey, which
	/// raises KeyPress.
	/// </summary>
	public class TextBoxModel
	{
		public ChangeableProperty<string> Text { get; } = new ChangeableProperty<string>("");
		public ChangeableProperty<bool> ReadOnly { get; } = new ChangeableProperty<bool>();

		public event KeyPressEventHandler KeyPress;

		public void PressKey(KeyPressEventArgs args)
		{
			KeyPress?.Invoke(this, args);
		}
	}
}
