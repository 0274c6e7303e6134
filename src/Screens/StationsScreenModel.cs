/*
 * Backs the station-picker screen. When the session service reports stations, the dropdown is
 * refilled and the sign-out label shows the signed-in email. Choosing a station reveals the
 * Continue button, and clicking it hands that choice back to the session service.
 */
using System.Collections.Generic;
using PlayIt.Changeable;
using PlayIt.Interfaces;
using LanbeRix.Api;
using LanbeRix.CustomControls;
using LanbeRix.Session;

namespace LanbeRix.Screens
{
    public class StationsScreenModel : ScreenModel
    {
        private readonly ISessionService m_sessionService;

        public ChangeableProperty<string> SignOutLabel { get; } = new ChangeableProperty<string>("Sign out");

        public StationsScreenModel(ISessionService sessionService, ITaskRunner taskRunner)
        {
            m_sessionService = sessionService;
            
            m_sessionService.StationsUpdated += (sender, args) =>
            {
                // The label is rebuilt on each stations update, so it follows whichever account is
                // signed in.
                SignOutLabel.Value = " Sign out (" + sessionService.GetEmail() + ")";
                // A null station list becomes an empty one, so SetObjects never receives null.
                StationDropdown.SetObjects(m_sessionService.Stations ?? new List<StationApiDto>());
            };

            StationDropdown = new FancyDropdownModel<StationApiDto>(
                o => o.Id,
                o => o.Name,
                o => o.Logo_Url,
                taskRunner
            );
            
            StationDropdown.UnselectedText.Value = "Choose station";
            // Any selection change, including a change back to nothing, re-evaluates the Continue
            // button's visibility.
            StationDropdown.SelectedObject.Changed += (sender, args) => _UpdateUI();
            
            
            ContinueButton = new FancyButtonModel();
            ContinueButton.ButtonElement.Text.Value = "Continue";
            // The button is only visible once a station is selected, so a click normally passes a
            // selected station.
            ContinueButton.Click += (sender, args) => m_sessionService.SelectStation(StationDropdown.SelectedObject.Value);
        }
    
        public FancyButtonModel ContinueButton { get; }
        
        public FancyDropdownModel<StationApiDto> StationDropdown { get; }

        public override bool ShouldShow()
        {
            // The screen shows only after stations have loaded and before a schedule exists.
            return m_sessionService.Stations != null && m_sessionService.Schedule == null;
        }

        public void ClickSignOut()
        {
            m_sessionService.SignOut();
        }

        private void _UpdateUI()
        {
            ContinueButton.Visible.Value = StationDropdown.SelectedObject.Value != null;
        }
    }
}
