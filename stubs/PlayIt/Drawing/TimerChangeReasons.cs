// Stand-in for the PlayIt framework: why a MultimediaTimer calls a handler (here PlayIt.Drawing,
// because its callers import only this namespace).
namespace PlayIt.Drawing
{
	public enum TimerChangeReasons
	{
		TimeChanged
	}
}
