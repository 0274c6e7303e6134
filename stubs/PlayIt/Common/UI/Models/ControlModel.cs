// Stand-in for the PlayIt framework: the base of models bound to a whole control.
using PlayIt.Changeable;

namespace PlayIt.Common.UI.Models
{
	public class ControlModel
	{
		/// <summary>Visible by default, like a control.</summary>
		public ChangeableProperty<bool> Visible { get; } = new ChangeableProperty<bool>(true);
		public ChangeableProperty<string> Text { get; } = new ChangeableProperty<string>("");
	}
}
