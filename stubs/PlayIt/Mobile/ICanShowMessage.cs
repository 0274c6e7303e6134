// Stand-in for the PlayIt framework: something that can put a message in front of the user.
namespace PlayIt.Mobile
{
	public interface ICanShowMessage
	{
		/// <summary>Shows the message and returns the label of the button pressed (null if closed).</summary>
		string ShowMessage(ShowMessageEventArgs args);
	}
}
