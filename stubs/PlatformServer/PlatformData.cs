// Stand-in for the radio platform's sign-in service and station API: the shape of
// platform-data.json, which every answer of the stand-in is computed from.
using System.Collections.Generic;

namespace LanbeRix.Stubs.PlatformServer
{
	public class PlatformData
	{
		/// <summary>
		/// The one client the sign-in service accepts, the key that signs its tokens and how
		/// long an access token lasts.
		/// </summary>
		public string Client_Id { get; set; }
		public string Client_Secret { get; set; }
		public string Token_Secret { get; set; }
		public string Scope { get; set; }
		public int Access_Token_Seconds { get; set; }
		public List<AccountData> Accounts { get; set; }
		public List<StationData> Stations { get; set; }
	}

	public class AccountData
	{
		public string Email { get; set; }
		public string Collaborator_Id { get; set; }
	}

	public class StationData
	{
		public string Id { get; set; }
		public string Name { get; set; }

		/// <summary>
		/// Background of the generated logo, as #rrggbb.
		/// </summary>
		public string Logo_Color { get; set; }
		public TranscoderData Transcoder { get; set; }

		/// <summary>
		/// The accounts that may use the station, by collaborator id.
		/// </summary>
		public List<MemberData> Members { get; set; }
		public List<EventData> Events { get; set; }
	}

	public class TranscoderData
	{
		public string Hostname { get; set; }
		public int Port { get; set; }
	}

	public class MemberData
	{
		public string Collaborator_Id { get; set; }
		public string Password { get; set; }
		public bool Live_Anytime { get; set; }
		public RoleData Role { get; set; }
	}

	public class RoleData
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public List<string> Permissions { get; set; }
	}

	/// <summary>
	/// A scheduled show, given in minutes from the server's start so it is always near.
	/// </summary>
	public class EventData
	{
		public string Id { get; set; }
		public string Collaborator_Id { get; set; }
		public int Start_Minutes { get; set; }
		public int Length_Minutes { get; set; }
	}
}
