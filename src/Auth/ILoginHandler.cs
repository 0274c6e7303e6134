/*
 * Contract for the sign-in flow: build an auth url, handle the callback, expose the access token,
 * and sign out.
 */
using System;

namespace LanbeRix.Auth
{
    public interface ILoginHandler
    {
        void ProcessUriCallback(string uri);

        void ReceiveStoredCallback();

        event EventHandler LoginReceived;

        string GetAuthUrl();

        string AccessToken { get; }

        void Initialise();

        void SignOut();
    }
}
