// Stand-in for the PlayIt framework: one drawable, clickable part of a canvas model.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PlayIt.Changeable;

namespace PlayIt.Drawing
{
	/// <summary>
	/// Painted in its own rect (the Graphics origin is moved to the rect's corner and clipped to it),
	/// then its sub-elements, which use canvas coordinates like every rect.
	/// </summary>
	public abstract class CanvasElement
	{
		internal readonly List<IElementMouseHandler> m_mouseHandlers = new List<IElementMouseHandler>();

		protected CanvasElement(string name)
		{
			Name = name;
		}

		public string Name { get; }
		public ChangeableProperty<bool> Visible { get; } = new ChangeableProperty<bool>(true);

		/// <summary>The model this element was last laid out by; null before that.</summary>
		public CanvasControlModelBase Parent { get; internal set; }

		public Region ClipRegion { get; internal set; }

		protected RectangleF _Rect { get; private set; }

		internal RectangleF Rect
		{
			get => _Rect;
			set
			{
				if (value.Size != _Rect.Size)
					Invalidate();
				_Rect = value;
			}
		}

		/// <summary>Asked with "hovering" for the cursor to show; null leaves it to the canvas.</summary>
		public event Func<bool, Cursor> OnCursor;

		/// <summary>Drops whatever the element cached of its drawing.</summary>
		public void Invalidate()
		{
			_DropCache();
		}

		/// <summary>Asks the hosting canvas to repaint.</summary>
		public void Redraw()
		{
			Parent?.Redraw();
		}

		protected void _Invalidate()
		{
			Invalidate();
		}

		protected virtual void _DropCache()
		{
		}

		protected virtual IEnumerable<CanvasElement> _GetSubElements()
		{
			return Enumerable.Empty<CanvasElement>();
		}

		protected virtual void _PaintBackground(Graphics g)
		{
		}

		internal IEnumerable<CanvasElement> SubElements() => _GetSubElements();

		internal void Paint(Graphics g) => _PaintBackground(g);

		internal Cursor GetCursor(bool hovering) => OnCursor?.Invoke(hovering);

		internal bool HasCursor => OnCursor != null;

		internal bool Contains(PointF pt)
		{
			return _Rect.Contains(pt) && (ClipRegion == null || ClipRegion.IsVisible(pt));
		}
	}

	/// <summary>
	/// Fluent setters usable in yield chains; each returns the element with its own type.
	/// </summary>
	public static class CanvasElementExtensions
	{
		public static T SetRect<T>(this T element, RectangleF rect) where T : CanvasElement
		{
			element.Rect = rect;
			return element;
		}

		public static T SetRectEx<T>(this T element, RectangleF rect) where T : CanvasElement
		{
			return element.SetRect(rect);
		}

		public static T SetClipRegion<T>(this T element, Region region) where T : CanvasElement
		{
			element.ClipRegion = region;
			return element;
		}

		public static T SetProperty<T, V>(this T element, Func<T, ChangeableProperty<V>> select, V value) where T : CanvasElement
		{
			select(element).Value = value;
			return element;
		}
	}

	internal interface IElementMouseHandler
	{
		void Enter();
		void Leave();
		void Click(MouseButtons button);
	}
}
