// Stand-in for the PlayIt framework: click and hover actions attached to one canvas element.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PlayIt.Drawing
{
	public static class ClickAndHoverHelper
	{
		/// <summary>
		/// Makes the element take part in hit-testing; clicks with the given button run AddClick
		/// actions.
		/// </summary>
		public static ClickAndHoverHelper<T> Create<T>(T element, MouseButtons button) where T : CanvasElement
		{
			return new ClickAndHoverHelper<T>(element, button);
		}
	}

	/// <summary>
	/// While Enabled is false clicks and hover-enter are ignored; a leave still follows an enter
	/// that was delivered.
	/// </summary>
	public class ClickAndHoverHelper<T> : IElementMouseHandler where T : CanvasElement
	{
		private readonly T m_element;
		private readonly MouseButtons m_button;
		private readonly List<Action> m_clicks = new List<Action>();
		private readonly List<Action<T>> m_enters = new List<Action<T>>();
		private readonly List<Action<T>> m_leaves = new List<Action<T>>();
		private bool m_entered;

		internal ClickAndHoverHelper(T element, MouseButtons button)
		{
			m_element = element;
			m_button = button;
			element.m_mouseHandlers.Add(this);
		}

		public bool Enabled { get; set; } = true;

		public ClickAndHoverHelper<T> AddClick(Action action)
		{
			m_clicks.Add(action);
			return this;
		}

		public ClickAndHoverHelper<T> AddHover(Action<T> enter, Action<T> leave)
		{
			m_enters.Add(enter);
			m_leaves.Add(leave);
			return this;
		}

		void IElementMouseHandler.Enter()
		{
			if (!Enabled || m_entered)
				return;
			m_entered = true;
			m_enters.ForEach(a => a(m_element));
		}

		void IElementMouseHandler.Leave()
		{
			if (!m_entered)
				return;
			m_entered = false;
			m_leaves.ForEach(a => a(m_element));
		}

		void IElementMouseHandler.Click(MouseButtons button)
		{
			if (Enabled && (button & m_button) != 0)
				m_clicks.ForEach(a => a());
		}
	}
}
