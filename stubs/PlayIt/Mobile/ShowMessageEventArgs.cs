// Stand-in for the PlayIt framework: a message for the user with the buttons to answer it.
using System.Collections.Generic;

namespace PlayIt.Mobile
{
	public class ShowMessageEventArgs
	{
		public enum MessageType
		{
			Information,
			Warning,
			Error
		}

		public ShowMessageEventArgs(MessageType type, string message, params string[] buttons)
		{
			Type = type;
			Message = message;
			Buttons = buttons ?? new string[0];
		}

		public MessageType Type { get; }
		public string Message { get; }

		/// <summary>Button labels in display order.</summary>
		public IReadOnlyList<string> Buttons { get; }
	}
}
