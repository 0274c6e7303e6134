/*
 * Groups the transcoder host and port with the account password.
 */
namespace LanbeRix.Session
{
	public class StreamDetails
	{
		public string Hostname { get; set; }
		public int Port { get; set; }
		public string Password { get; set; }
	}
}
