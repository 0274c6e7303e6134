/*
 * Base for screens that decide their own visibility and may prepare before being shown.
 */
using PlayIt.Common.UI.Models;

namespace LanbeRix.Screens
{
	public abstract class ScreenModel : ControlModel
	{
		public abstract bool ShouldShow();

		public virtual void OnBeforeShow()
		{
		}
	}
}
