/*
 * Fetches the station list and one station's schedule from the platform's REST API and
 * deserialises the JSON with ServiceStack. Every request passes through _Filter, which adds a
 * bearer Authorization header taken from the login handler, so a login must already have produced
 * an access token or the call throws before anything is sent. The DTO classes below are bound to
 * the response JSON by property name, which is why some properties, such as Collaborator_Id and
 * Live_Anytime, contain underscores.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Globalization;
using ServiceStack;
using NodaTime;
using LanbeRix.Auth;
using LanbeRix.Api;

namespace LanbeRix.Api
{
	internal class TorveVanApiService : ITorveVanApiService
	{
		#region Private Fields

		private readonly ILoginHandler m_loginHandler;

		#endregion

		#region Public Constructors

		public TorveVanApiService(ILoginHandler loginHandler)
		{
			m_loginHandler = loginHandler;
		}
		#endregion

		#region Public Methods

		public List<StationApiDto> GetStations()
		{
			var json = HttpUtils
				.GetJsonFromUrl(Env.PlatformUrl + "/api/v1/stations", _Filter);

			// The response wraps the list in an object, and only its Stations property is returned
			// to the caller.
			return json.FromJson<StationApiResponseDto>().Stations;

		}

		public ScheduleApiDto GetSchedule(string stationId, Instant startTime, Instant endTime)
		{
			// The station id is substituted into the path. Both instants are formatted with the
			// invariant culture, so the user's locale cannot change the digits or separators the
			// server receives.
			var json = (Env.PlatformUrl + "/api/v1/stations/{id}/schedule")
			.Replace("{id}", stationId)
			.AddQueryParam("start", startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture))
			.AddQueryParam("end", endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture))
			.GetJsonFromUrl(_Filter);

			return json.FromJson<ScheduleApiDto>();
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Runs on each outgoing request. It throws InvalidOperationException when no token is
		/// held, for example before login or after SignOut.
		/// </summary>
		private void _Filter(HttpWebRequest req)
		{
			if (m_loginHandler.AccessToken == null)
				throw new InvalidOperationException("Access token is null.");

			req.Headers[HttpRequestHeader.Authorization] = "Bearer " + m_loginHandler.AccessToken;
		}
		#endregion

	}
	public class ScheduleApiDto
	{
		#region Public Properties

		public List<ScheduleEventApiDto> Events { get; set; }

		#endregion

	}

	public class ScheduleEventApiDto
	{
		#region Public Properties

		public string Id { get; set; }

		public Instant Start { get; set; }

		public Instant End { get; set; }

		public string Collaborator_Id { get; set; }
		#endregion
	}

	public class StationAccountApiDto
	{
		#region Public Properties

		public StationAccountSettingsApiDto Settings { get; set; }

		public StationAccountRoleApiDto Role { get; set; }

		public string Id { get; set; }

		public string Password { get; set; }

		public StationAccountUser User { get; set; }
		#endregion
	}

	public class StationAccountRoleApiDto
	{
		#region Public Properties

		public string Id { get; set; }

		public string Name { get; set; }

		public List<string> Permissions { get; set; }
		#endregion
	}

	public class StationAccountSettingsApiDto
	{
		#region Public Properties

		public bool Live_Anytime { get; set; }
		#endregion

	}

	public class StationAccountUser
	{
		#region Public Properties

		public string Email { get; set; }
		#endregion

	}
}
