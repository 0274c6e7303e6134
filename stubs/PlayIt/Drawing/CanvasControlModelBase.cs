// Stand-in for the PlayIt framework: the model a CanvasControl paints and feeds mouse input to.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PlayIt.Changeable;

namespace PlayIt.Drawing
{
	/// <summary>
	/// _GetElements is re-run for each paint and mouse event: elements paint in yield order (each
	/// followed by its sub-elements) and the last yielded element with click/hover handlers under
	/// the mouse gets the event.
	/// </summary>
	public abstract class CanvasControlModelBase
	{
		private readonly object m_lock = new object();
		private readonly Dictionary<string, CanvasElement> m_elements = new Dictionary<string, CanvasElement>();
		private CanvasElement m_hovered;
		private CanvasElement m_pressed;

		/// <summary>The canvas shows this cursor when no element under the mouse picks one.</summary>
		public ChangeableProperty<Cursor> Cursor { get; } = new ChangeableProperty<Cursor>(Cursors.Default);

		/// <summary>The hosting control's client area.</summary>
		protected RectangleF _Rect { get; private set; }

		/// <summary>Raised by Redraw, on whatever thread called it.</summary>
		internal event EventHandler RedrawRequested;

		protected abstract IEnumerable<CanvasElement> _GetElements();

		/// <summary>Asks the hosting canvas to repaint; safe from any thread.</summary>
		public void Redraw()
		{
			RedrawRequested?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Returns the element cached under key, creating it on first use.</summary>
		protected T _Element<T>(string key, Func<T> create) where T : CanvasElement
		{
			lock (m_lock)
			{
				if (!m_elements.TryGetValue(key, out var element))
					m_elements[key] = element = create();
				return (T)element;
			}
		}

		/// <summary>Every element the model currently yields, sub-elements and hidden ones included.</summary>
		protected List<T> _GetElementsOfType<T>()
		{
			return _Collect(true).OfType<T>().ToList();
		}

		/// <summary>Drops the cached drawings of all elements.</summary>
		protected void _InvalidateAll()
		{
			_Collect(true).ForEach(e => e.Invalidate());
		}

		public virtual void MouseWheel(int nDelta, Point ptLocation)
		{
		}

		/// <summary>Moves the hover to the topmost handling element under the point.</summary>
		public virtual void MouseMove(Point pt, MouseButtons buttons)
		{
			_SetHovered(_HitTest(_Collect(false), pt));
		}

		public virtual void MouseDown(Point pt, MouseButtons button)
		{
			m_pressed = _HitTest(_Collect(false), pt);
		}

		/// <summary>A release over the element that got the press is a click on it.</summary>
		public virtual void MouseUp(Point pt, MouseButtons button)
		{
			var pressed = m_pressed;
			m_pressed = null;
			if (pressed != null && pressed == _HitTest(_Collect(false), pt))
				pressed.m_mouseHandlers.ToList().ForEach(h => h.Click(button));
		}

		/// <summary>Ends the hover; a press stays, so its release can still click.</summary>
		public virtual void MouseLeave()
		{
			_SetHovered(null);
		}

		internal void SetBounds(RectangleF rect)
		{
			_Rect = rect;
		}

		internal void Paint(Graphics g)
		{
			foreach (var element in _Collect(false))
			{
				var state = g.Save();
				try
				{
					if (element.ClipRegion != null)
						g.IntersectClip(element.ClipRegion);
					g.IntersectClip(element.Rect);
					g.TranslateTransform(element.Rect.X, element.Rect.Y);
					element.Paint(g);
				}
				finally
				{
					g.Restore(state);
				}
			}
		}

		/// <summary>The cursor of the topmost element under the point that has one, else Cursor.</summary>
		internal Cursor GetCursor(Point pt)
		{
			var element = _Collect(false).LastOrDefault(e => e.HasCursor && e.Contains(pt));
			return element?.GetCursor(true) ?? Cursor.Value ?? Cursors.Default;
		}

		private void _SetHovered(CanvasElement element)
		{
			if (element == m_hovered)
				return;
			var old = m_hovered;
			m_hovered = element;
			old?.m_mouseHandlers.ForEach(h => h.Leave());
			element?.m_mouseHandlers.ForEach(h => h.Enter());
		}

		private static CanvasElement _HitTest(List<CanvasElement> elements, Point pt)
		{
			return elements.LastOrDefault(e => e.m_mouseHandlers.Count > 0 && e.Contains(pt));
		}

		/// <summary>Flattens the yielded elements and their sub-elements in paint order.</summary>
		private List<CanvasElement> _Collect(bool includeHidden)
		{
			var result = new List<CanvasElement>();
			void add(IEnumerable<CanvasElement> elements)
			{
				foreach (var element in elements)
				{
					if (element == null || (!includeHidden && !element.Visible))
						continue;
					element.Parent = this;
					result.Add(element);
					add(element.SubElements());
				}
			}
			lock (m_lock)
				add(_GetElements());
			return result;
		}
	}
}
