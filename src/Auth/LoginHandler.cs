/*
 * Runs an OAuth authorisation-code login against the platform and keeps the token response both in
 * memory and in a file. GetAuthUrl creates a random state and builds the login URL. When the
 * redirect arrives through the custom scheme, ProcessUriCallback writes the URI to a file and
 * sends a window message to another running process with the same name. ReceiveStoredCallback
 * reads that file, checks the state, exchanges the code for tokens and raises LoginReceived.
 * Initialise reloads a saved response, a periodic task refreshes the token, and SignOut discards
 * it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using LanbeRix.Exceptions;
using PlayIt.Extensions;
using PlayIt.Interfaces;
using ServiceStack;
using Mono.Web;

namespace LanbeRix.Auth
{
	internal class LoginHandler : ILoginHandler
	{
		#region Private Fields

		private readonly string m_clientId = "YOUR_CLIENT_ID";
		private readonly string m_clientSecret = "YOUR_CLIENT_SECRET";
		private readonly string m_redirectUri = "torvevan-broadcaster://callback";
		private readonly string m_callbackUriPath;
		private OAuthAccessTokenResponse m_accessTokenResponse;
		private readonly string m_tokenResponsePath;
		private string m_state;

		#endregion

		#region Public Constructors

		public LoginHandler(IPeriodicTaskRunnerFactory periodicTaskRunnerFactory, string dataFolder)
		{
			m_callbackUriPath = Path.Combine(dataFolder, "lanberix-uri");
			m_tokenResponsePath = Path.Combine(dataFolder, "lanberix-tokenresponse");
			// 60 * 60 * 1000 is 3,600,000, which is one hour when read as milliseconds.
			// _RefreshToken returns immediately while no token response is held.
			periodicTaskRunnerFactory.Create(60 * 60 * 1000, "RefreshToken").Start(_RefreshToken);
		}

		#endregion

		#region Public Methods

		public string GetAuthUrl()
		{
			// The state is kept so that ReceiveStoredCallback can match it. Calling this again
			// replaces the state, so a callback from an earlier URL is ignored.
			m_state = _CreateState();
			return Env.PlatformUrl + "/oauth/v2/auth?client_id=" + m_clientId + "&client_secret=" + m_clientSecret + "&grant_type=authorization_code&response_type=code&redirect_uri=" + m_redirectUri + "&state=" + m_state;
		}

		private static string _CreateState()
		{
			var bytes = new byte[32];
			using (var rng = RandomNumberGenerator.Create())
				rng.GetBytes(bytes);
			// BitConverter produces pairs separated by dashes, such as "AB-CD-...". Removing the
			// dashes leaves 64 uppercase hex characters for 32 bytes.
			return BitConverter.ToString(bytes).Replace("-", string.Empty);
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

		public void ProcessUriCallback(string uri)
		{
			File.WriteAllText(m_callbackUriPath, uri);

			var thisProcess = Process.GetCurrentProcess();
			IntPtr mainWindowHandle = IntPtr.Zero;
			// Skips the current process. Refresh is needed because Process caches
			// MainWindowHandle. The first other process with a non-zero handle receives the
			// message.
			var otherProcesses = Process.GetProcessesByName(thisProcess.ProcessName);

			foreach (var otherProcess in otherProcesses)
			{
				if (otherProcess.Id == thisProcess.Id)
					continue;

				otherProcess.Refresh();
				mainWindowHandle = otherProcess.MainWindowHandle;
				if (mainWindowHandle != IntPtr.Zero)
					break;
			}

			if (mainWindowHandle == IntPtr.Zero)
				throw new LanbeRixNotRunningException($"Could not find process: {thisProcess.ProcessName}.");

			// SendMessage is synchronous, so it returns only after the target window has handled
			// the message.
			SendMessage(mainWindowHandle, CallbackGlobals.CallbackMessage, 0, IntPtr.Zero);
		}

		public void ReceiveStoredCallback()
		{
			var uri = File.ReadAllText(m_callbackUriPath);
			try
			{
				// A failed delete is ignored so that the callback is still processed.
				File.Delete(m_callbackUriPath);
			}
			catch (Exception)
			{

			}

			var query = HttpUtility.ParseQueryString(new Uri(uri).Query);
			var code = query["code"];
			var state = query["state"];

			// Returns silently when no login is pending, the code is missing, or the state differs
			// under an ordinal comparison.
			if (m_state == null || code == null || !string.Equals(state, m_state, StringComparison.Ordinal))
				return;

			// Clearing the state lets each state be redeemed only once.
			m_state = null;

			var json = HttpUtils.GetJsonFromUrl(Env.PlatformUrl + "/oauth/v2/token?client_id=" + m_clientId + "&client_secret=" + m_clientSecret + "&grant_type=authorization_code&redirect_uri=" + m_redirectUri + "&code=" + Uri.EscapeDataString(code));

			// The response is stored before the event fires, so handlers already see AccessToken
			// set.
			_WriteAccessTokenResponse(json);

			this.LoginReceived.Fire();
		}

		public event EventHandler LoginReceived;

		public string AccessToken => m_accessTokenResponse?.access_token;

		/// <summary>
		/// Any read or parse failure is swallowed and the handler stays logged out. _RefreshToken
		/// swallows its own errors, so the stored token is kept even when a refresh fails.
		/// LoginReceived fires only when parsing succeeded.
		/// </summary>
		public void Initialise()
		{
			if (File.Exists(m_tokenResponsePath))
			{
				try
				{
					var json = File.ReadAllText(m_tokenResponsePath);
					m_accessTokenResponse = json.FromJson<OAuthAccessTokenResponse>();
					_RefreshToken();

					this.LoginReceived.Fire();
				}
				catch (Exception)
				{

				}
			}
		}

		public void SignOut()
		{
			try
			{
				File.Delete(m_tokenResponsePath);
			}
			catch (Exception)
			{
			}

			// With no token in memory, AccessToken returns null and API requests throw.
			m_accessTokenResponse = null;
		}

		private void _RefreshToken()
		{
			if (m_accessTokenResponse == null)
				return;
			
			try
			{
				var refreshToken = m_accessTokenResponse.refresh_token;

				var json = HttpUtils.GetJsonFromUrl(Env.PlatformUrl + "/oauth/v2/token?client_id=" + m_clientId + "&client_secret=" + m_clientSecret + "&grant_type=refresh_token&refresh_token=" + Uri.EscapeDataString(refreshToken));

				_WriteAccessTokenResponse(json);
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// The raw JSON is written to the file before it is parsed, so Initialise can reload
		/// exactly what the server returned.
		/// </summary>
		private void _WriteAccessTokenResponse(string accessTokenResponseContent)
		{
			File.WriteAllText(m_tokenResponsePath, accessTokenResponseContent);

			m_accessTokenResponse = accessTokenResponseContent.FromJson<OAuthAccessTokenResponse>();
		}
		#endregion

	}
	public class OAuthAccessTokenResponse
	{
		#region Public Properties

		public string access_token { get; set; }

		public int expires_in { get; set; }

		public string token_type { get; set; }

		public string scope { get; set; }
		public string refresh_token { get; set; }
		#endregion
	}
}
