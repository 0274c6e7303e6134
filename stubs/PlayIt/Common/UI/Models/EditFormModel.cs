// Stand-in for the PlayIt framework: the base of models behind OK/Cancel edit dialogs.
using System;
using PlayIt.Changeable;
using PlayIt.Mobile;

namespace PlayIt.Common.UI.Models
{
	/// <summary>
	/// The bound form shows FormTitle, shows each ShouldShowErrorMessage message to the user and
	/// closes on ShouldClose (Value true after a save, false on cancel).
	/// </summary>
	public abstract class EditFormModel
	{
		public ChangeableProperty<string> FormTitle { get; } = new ChangeableProperty<string>("");

		public event EventHandler<EventArgs<string>> ShouldShowErrorMessage;
		public event EventHandler<EventArgs<bool>> ShouldClose;

		/// <summary>Validates, then saves and closes; an invalid model stays open.</summary>
		public void PressOk()
		{
			if (!_Validate())
				return;
			_Save();
			ShouldClose?.Invoke(this, new EventArgs<bool>(true));
		}

		public void PressCancel()
		{
			ShouldClose?.Invoke(this, new EventArgs<bool>(false));
		}

		protected abstract void _Save();

		/// <summary>False keeps the form open; call _ShowErrorMessage to say why.</summary>
		protected virtual bool _Validate()
		{
			return true;
		}

		protected void _ShowErrorMessage(string message)
		{
			ShouldShowErrorMessage?.Invoke(this, new EventArgs<string>(message));
		}
	}
}
