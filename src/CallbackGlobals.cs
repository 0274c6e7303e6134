namespace LanbeRix
{
	public static class CallbackGlobals
	{
		/// <summary>
		/// The window message (WM_APP + 1) a second instance sends to the running one's main
		/// window once it has stored the sign-in callback URI.
		/// </summary>
		public const int CallbackMessage = 0x8001;
	}
}
