/*
 * Drives the welcome screen, shown while no access token exists. It offers a sign-in button that
 * opens the login handler's authorization address, and a separate link to a trial page.
 */
using PlayIt.Interfaces;
using LanbeRix.Auth;
using LanbeRix.CustomControls;

namespace LanbeRix.Screens
{
    public class WelcomeScreenModel : ScreenModel
    {
        private readonly ILinkLauncher m_linkLauncher;
        private readonly ILoginHandler m_loginHandler;

        public FancyButtonModel SignInButton { get; }
        
        
        public WelcomeScreenModel(ILinkLauncher linkLauncher, ILoginHandler loginHandler)
        {
            m_linkLauncher = linkLauncher;
            m_loginHandler = loginHandler;

            SignInButton = new FancyButtonModel();
            SignInButton.ButtonElement.Text.Value = "Sign in using Torvevan";
            SignInButton.Click += (sender, args) => _ClickSignInButton();
        }
        
        
        public void ClickTryLink()
        {
            m_linkLauncher.Launch("https://try.example/");
        }

        public override bool ShouldShow()
        {
            return m_loginHandler.AccessToken == null;
        }

        private void _ClickSignInButton()
        {
            // Sign-in happens outside the app through the launched address; this screen stays
            // shown until the login handler holds a token.
            m_linkLauncher.Launch(m_loginHandler.GetAuthUrl());
        }
    }
}
