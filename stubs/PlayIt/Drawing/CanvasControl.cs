// Stand-in for the PlayIt framework: a control that paints a CanvasControlModelBase and feeds it the mouse.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PlayIt.Common.Utils.Extensions;

namespace PlayIt.Drawing
{
	/// <summary>
	/// Double-buffered host of a canvas model. The model's rect follows the client size, and
	/// Redraw from any thread repaints on the UI thread. Once it has a model the control is an
	/// application message filter (removed on Dispose).
	/// </summary>
	public class CanvasControl : Control, IMessageFilter
	{
		private CanvasControlModelBase m_model;
		private bool m_filtering;
		private int m_redrawPending;

		public CanvasControl()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
		}

		public void SetModel(CanvasControlModelBase model)
		{
			if (m_model != null)
				m_model.RedrawRequested -= _OnRedrawRequested;
			m_model = model;
			if (model != null)
			{
				model.SetBounds(new RectangleF(0, 0, ClientSize.Width, ClientSize.Height));
				model.RedrawRequested += _OnRedrawRequested;
			}
			if (!m_filtering)
			{
				Application.AddMessageFilter(this);
				m_filtering = true;
			}
			Invalidate();
		}

		/// <summary>Sees every message of the application loop; never consumes one.</summary>
		public virtual bool PreFilterMessage(ref Message m)
		{
			return false;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			m_model?.SetBounds(new RectangleF(0, 0, ClientSize.Width, ClientSize.Height));
			base.OnSizeChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// A paint covers any queued redraw, even one whose invoke got lost with a handle.
			Interlocked.Exchange(ref m_redrawPending, 0);
			base.OnPaint(e);
			m_model?.Paint(e.Graphics);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			m_model?.MouseMove(e.Location, e.Button);
			_UpdateCursor(e.Location);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Focus brings the wheel messages here.
			if (CanFocus && !Focused)
				Focus();
			base.OnMouseDown(e);
			m_model?.MouseDown(e.Location, e.Button);
			_UpdateCursor(e.Location);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			m_model?.MouseUp(e.Location, e.Button);
			// The click may have changed the layout under the mouse (or hidden the control).
			if (Visible)
				m_model?.MouseMove(e.Location, MouseButtons.None);
			_UpdateCursor(e.Location);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			m_model?.MouseWheel(e.Delta, e.Location);
			_UpdateCursor(e.Location);
		}

		/// <summary>A control that is hidden under the mouse gets no MouseLeave, so its hover ends here.</summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible)
				m_model?.MouseLeave();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			m_model?.MouseLeave();
			Cursor = Cursors.Default;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_filtering)
					Application.RemoveMessageFilter(this);
				m_filtering = false;
				if (m_model != null)
					m_model.RedrawRequested -= _OnRedrawRequested;
				m_model = null;
			}
			base.Dispose(disposing);
		}

		private void _UpdateCursor(Point pt)
		{
			if (m_model != null && !IsDisposed)
				Cursor = m_model.GetCursor(pt);
		}

		/// <summary>Coalesces redraw requests: at most one repaint is queued at a time.</summary>
		private void _OnRedrawRequested(object sender, EventArgs e)
		{
			if (Interlocked.Exchange(ref m_redrawPending, 1) == 1)
				return;
			this.OnUiThread(() =>
			{
				Interlocked.Exchange(ref m_redrawPending, 0);
				if (!IsDisposed)
					Invalidate();
			});
		}
	}
}
