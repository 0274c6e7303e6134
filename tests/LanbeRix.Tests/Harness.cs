using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using PlayIt.Drawing;
using PlayIt.Interfaces;
using LanbeRix.Api;
using LanbeRix.CustomControls;
using LanbeRix.Auth;
using LanbeRix.Screens;
using LanbeRix.Session;
using Xunit;

namespace LanbeRix.Tests
{
	/// <summary>
	/// An empty data folder, deleted at Dispose.
	/// </summary>
	internal sealed class TempDataFolder : IDisposable
	{
		public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lanberix-test-" + Guid.NewGuid().ToString("N"));
		public string TokenFile => System.IO.Path.Combine(Path, "lanberix-tokenresponse");
		public string UriFile => System.IO.Path.Combine(Path, "lanberix-uri");
		public string SettingsFile => System.IO.Path.Combine(Path, "settings.xml");

		public TempDataFolder()
		{
			Directory.CreateDirectory(Path);
		}

		public void Dispose()
		{
			try { Directory.Delete(Path, true); }
			catch (IOException) { }
		}
	}

	/// <summary>
	/// The sign-in and the session joined as Program.CreateMainForm joins them, on the platform
	/// stand-in; the station API can be wrapped. Counts the session's StateChanged events.
	/// </summary>
	internal sealed class PlatformSession : IDisposable
	{
		private static readonly Lazy<string> s_savedToken = new Lazy<string>(_SignInOnce);
		private int m_states;

		public PlatformSession(Func<ITorveVanApiService, ITorveVanApiService> wrapApi = null)
		{
			_ = Servers.PlatformUrl;
			// As the start does, before any schedule is read: ServiceStack keeps the first reader.
			Program.ReadInstantsAsIso();
			Login = new LoginHandler(new PeriodicTaskRunnerFactory(), Folder.Path);
			var api = new TorveVanApiService(Login);
			Session = new TorveVanSessionService(Login, wrapApi?.Invoke(api) ?? api, new TaskRunner(), new PeriodicTaskRunnerFactory(), new SystemTimeClock());
			Session.StateChanged += (sender, args) => Interlocked.Increment(ref m_states);
		}

		/// <summary>A token response the platform stand-in issued for presenter@example.com.</summary>
		public static string SavedToken => s_savedToken.Value;

		public TempDataFolder Folder { get; } = new TempDataFolder();
		public LoginHandler Login { get; }
		public TorveVanSessionService Session { get; }
		public int States => Volatile.Read(ref m_states);

		/// <summary>
		/// Signs in as the browser and the second instance would: the platform approves the auth
		/// URL, its redirect is stored as the callback URI, and the stored callback is received.
		/// </summary>
		public void SignIn()
		{
			File.WriteAllText(Folder.UriFile, Approve(Login.GetAuthUrl()));
			Login.ReceiveStoredCallback();
		}

		/// <summary>Signs in, waits for the stations and selects one; returns once its schedule is there.</summary>
		public void SelectStation(string id)
		{
			SignIn();
			TestUi.Until(() => Session.Stations != null);
			Session.SelectStation(Session.Stations.Single(o => o.Id == id));
			TestUi.Until(() => Session.Schedule != null);
		}

		/// <summary>Starts as the program does with a saved sign-in.</summary>
		public void Restore(string tokenResponse)
		{
			File.WriteAllText(Folder.TokenFile, tokenResponse);
			Login.Initialise();
		}

		/// <summary>The callback URI the platform's sign-in page redirects to.</summary>
		public static string Approve(string authUrl)
		{
			var request = (HttpWebRequest)WebRequest.Create(authUrl);
			request.AllowAutoRedirect = false;
			using (var response = request.GetResponse())
				return response.Headers["Location"];
		}

		public void Dispose()
		{
			Folder.Dispose();
		}

		private static string _SignInOnce()
		{
			using (var session = new PlatformSession())
			{
				session.SignIn();
				return File.ReadAllText(session.Folder.TokenFile);
			}
		}
	}

	internal static class TestUi
	{
		/// <summary>
		/// Waits up to 10 s for the condition, running this thread's queued UI work meanwhile.
		/// </summary>
		public static void Until(Func<bool> condition, string what = "the condition")
		{
			var watch = Stopwatch.StartNew();
			while (!condition())
			{
				Assert.True(watch.ElapsedMilliseconds < 10000, "Timed out waiting for " + what);
				Application.DoEvents();
				Thread.Sleep(5);
			}
		}

		/// <summary>
		/// Clicks the model as its control would, in the row'th 30 px row of a 200×60 control. A
		/// button is clicked once it is enabled, as a user would: screens refresh every 500 ms.
		/// </summary>
		public static void Click(CanvasControlModelBase model, int row = 0)
		{
			if (model is FancyButtonModel button)
				Until(() => button.Enabled.Value, "the button");
			using (var host = new CanvasControl { Size = new Size(200, 60) })
			{
				host.SetModel(model);
				var point = new Point(100, 15 + 30 * row);
				model.MouseDown(point, MouseButtons.Left);
				model.MouseUp(point, MouseButtons.Left);
			}
		}

		/// <summary>The main window's screen models, in the order it asks them; creates its handle.</summary>
		public static List<ScreenModel> Screens(MainForm form)
		{
			_ = form.Handle;
			return (List<ScreenModel>)Field(form, "m_models");
		}

		public static string Shown(List<ScreenModel> screens)
		{
			return screens.SingleOrDefault(o => o.Visible.Value)?.GetType().Name.Replace("ScreenModel", "");
		}

		public static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}
	}

	/// <summary>
	/// Forwards to the platform stand-in, and holds station API requests while Held. Env.PlatformUrl
	/// points here until Dispose.
	/// </summary>
	internal sealed class SlowPlatform : IDisposable
	{
		private readonly HttpListener m_listener = new HttpListener();
		private readonly ManualResetEventSlim m_open = new ManualResetEventSlim(true);
		private readonly string m_target = Servers.PlatformUrl;

		public SlowPlatform()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			m_listener.Prefixes.Add(url + "/");
			m_listener.Start();
			new Thread(_Serve) { IsBackground = true }.Start();
			Env.PlatformUrl = url;
		}

		public bool Held
		{
			set
			{
				if (value) m_open.Reset();
				else m_open.Set();
			}
		}

		public void Dispose()
		{
			m_open.Set();
			m_listener.Close();
			Env.PlatformUrl = m_target;
		}

		private void _Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = m_listener.GetContext(); }
				catch (Exception) { return; }
				new Thread(() => _Forward(context)) { IsBackground = true }.Start();
			}
		}

		private void _Forward(HttpListenerContext context)
		{
			if (context.Request.Url.AbsolutePath.StartsWith("/api/"))
				m_open.Wait();
			var request = (HttpWebRequest)WebRequest.Create(m_target + context.Request.RawUrl);
			request.AllowAutoRedirect = false;
			if (context.Request.Headers["Authorization"] != null)
				request.Headers["Authorization"] = context.Request.Headers["Authorization"];
			HttpWebResponse response;
			try { response = (HttpWebResponse)request.GetResponse(); }
			catch (WebException e) { response = (HttpWebResponse)e.Response; }
			using (response)
			{
				context.Response.StatusCode = (int)response.StatusCode;
				context.Response.RedirectLocation = response.Headers["Location"];
				response.GetResponseStream().CopyTo(context.Response.OutputStream);
			}
			context.Response.Close();
		}
	}
}
