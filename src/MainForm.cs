/*
 * Chooses which of its screens the main window shows. Screens are added in a fixed order, and on
 * each sign-in, session-state change or screen setup it shows the first one whose model says it
 * applies and hides the rest. A callback window message runs the stored sign-in callback through
 * the task runner. It also shows modal messages with custom buttons and returns the pressed
 * button's text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PlayIt.Common.UI;
using PlayIt.Interfaces;
using PlayIt.Mobile;
using LanbeRix.Auth;
using LanbeRix.Screens;
using LanbeRix.Session;

namespace LanbeRix
{
	/// <summary>
	/// The main window. It holds the four screens and shows the first whose model applies,
	/// deciding again whenever the sign-in or the session's state changes.
	/// </summary>
	internal class MainForm : Form, ICanShowMessage
	{
		private readonly ILoginHandler m_loginHandler;
		private readonly ITaskRunner m_taskRunner;
		/// <summary>
		/// The order here is the priority order for choosing a screen.
		/// </summary>
		private readonly List<ScreenModel> m_models = new List<ScreenModel>();

		public MainForm(ILoginHandler loginHandler, ISessionService sessionService, ITaskRunner taskRunner)
		{
			m_loginHandler = loginHandler;
			m_taskRunner = taskRunner;

			Text = "Torvevan Broadcaster";
			ClientSize = new Size(890, 710);
			BackColor = Color.White;

			// Until SetScreens runs the list is empty, so these handlers change nothing.
			loginHandler.LoginReceived += (sender, args) => _ShowScreen();
			sessionService.StateChanged += (sender, args) => _ShowScreen();
		}

		public void SetScreens(WelcomeScreenModel welcome, LoadingScreenModel loading, StationsScreenModel stations, BroadcastLiveScreenModel live)
		{
			// The order is the order in which the screens are asked whether they apply.
			_AddScreen(new WelcomeScreen(), welcome);
			_AddScreen(new LoadingScreen(), loading);
			_AddScreen(new StationsScreen(), stations);
			_AddScreen(new BroadcastLiveScreen(), live);
			_ShowScreen();
		}

		private void _AddScreen<TModel>(IModelledControl<TModel> screen, TModel model) where TModel : ScreenModel
		{
			var control = (Control)screen;
			control.Dock = DockStyle.Fill;
			Controls.Add(control);
			screen.SetModel(model);
			m_models.Add(model);
		}

		private void _ShowScreen()
		{
			// State changes arrive on background threads.
			if (InvokeRequired)
			{
				BeginInvoke((Action)_ShowScreen);
				return;
			}

			// If Welcome says no and Loading says yes, Loading is shown even if Stations would
			// also apply; if none apply, every screen is hidden and OnBeforeShow is not called.
			var shown = m_models.FirstOrDefault(o => o.ShouldShow());
			// OnBeforeShow runs before Visible changes, and it runs again each time even if that
			// screen was already showing.
			shown?.OnBeforeShow();
			foreach (var model in m_models)
			{
				model.Visible.Value = model == shown;
			}
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == CallbackGlobals.CallbackMessage)
			{
				m_taskRunner.Execute(m_loginHandler.ReceiveStoredCallback);
			}
			base.WndProc(ref m);
		}

		public string ShowMessage(ShowMessageEventArgs args)
		{
			// Stays null if the dialog is closed without a button being pressed.
			string pressed = null;
			using (var dialog = new Form())
			{
				dialog.Text = Text;
				dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
				dialog.StartPosition = FormStartPosition.CenterParent;
				dialog.ClientSize = new Size(420, 110);
				dialog.MinimizeBox = dialog.MaximizeBox = false;

				var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
				// The right-to-left flow places the first button added on the right, so reversing
				// ["Yes", "No"] makes them read Yes, No from left to right.
				foreach (var text in args.Buttons.Reverse())
				{
					var button = new Button { Text = text };
					button.Click += (sender, e) =>
					{
						pressed = text;
						dialog.Close();
					};
					buttons.Controls.Add(button);
				}
				dialog.Controls.Add(new Label { Text = args.Message, Dock = DockStyle.Fill, Padding = new Padding(10) });
				// Docking lays out the control added last first, so the panel takes the bottom
				// before the label fills what remains.
				dialog.Controls.Add(buttons);
				dialog.ShowDialog(this);
			}
			return pressed;
		}
	}
}
