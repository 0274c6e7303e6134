// Stand-in for the PlayIt framework: a 1-px horizontal separator line.
using System.Drawing;
using System.Windows.Forms;

namespace PlayIt.Common.UI
{
	/// <summary>A text-less label drawn as one line across its width (dark; 3D styles add a light line below).</summary>
	public class HorizontalRule : Label
	{
		public HorizontalRule()
		{
			AutoSize = false;
			Height = 1;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
			if (FlatStyle != FlatStyle.Flat && Height > 1)
				e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, Width, 1);
		}
	}
}
