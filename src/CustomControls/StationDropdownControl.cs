/*
 * Specialises the generic fancy dropdown for station DTOs and adds nothing else.
 */
using LanbeRix.Api;

namespace LanbeRix.CustomControls
{
	public class StationDropdownControl : FancyDropdownControl<StationApiDto>
	{
		#region Public Constructors

		public StationDropdownControl()
		{
		}
		#endregion

	}
}
