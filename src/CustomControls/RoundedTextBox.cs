using System.Drawing;
using System.Windows.Forms;
using PlayIt.Common.UI;
using PlayIt.Common.UI.Extensions;
using PlayIt.Common.UI.Models;
using PlayIt.Drawing;

namespace LanbeRix.CustomControls
{
	/// <summary>
	/// A one-line text box inside a rounded border, bound both ways to a TextBoxModel.
	/// </summary>
	public class RoundedTextBox : Control, IModelledControl<TextBoxModel>
	{
		private readonly TextBox m_textBox = new TextBox { BorderStyle = BorderStyle.None, BackColor = Color.White };

		public RoundedTextBox()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = Color.White;
			Controls.Add(m_textBox);
		}

		public int MaxLength
		{
			get => m_textBox.MaxLength;
			set => m_textBox.MaxLength = value;
		}

		public void SetModel(TextBoxModel model)
		{
			m_textBox.BindModel(model);
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			// The text keeps clear of the round ends and sits in the middle.
			var inset = Height / 2;
			m_textBox.SetBounds(inset, (Height - m_textBox.Height) / 2, Width - inset * 2, m_textBox.Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (new GraphicsSmoothing(e.Graphics))
			using (var pen = new Pen(BrandColors.LightGrey))
			{
				e.Graphics.DrawRoundedRectangle(pen, 0, 0, Width - 1, Height - 1, Height / 2f);
			}
		}
	}
}
