// Stand-in for the PlayIt framework: the model of a drop-down list of objects.
using System;
using System.Collections.Generic;
using PlayIt.Changeable;

namespace PlayIt.Common.UI.Models
{
	/// <summary>
	/// A list of objects (null items allowed) with one selected by index; -1 means none. The bound
	/// box lists Describe(item) for each of Objects.
	/// </summary>
	public class ComboBoxModel<T>
	{
		private readonly Func<T, string> m_describe;
		private IList<T> m_objects = new List<T>();
		private int m_selectedIndex = -1;

		public ComboBoxModel(Func<T, string> describe)
		{
			m_describe = describe;
		}

		public ChangeableProperty<bool> Enabled { get; } = new ChangeableProperty<bool>(true);

		/// <summary>Raised after Objects is replaced; SelectionChanged follows if the index moved.</summary>
		public event EventHandler ObjectsChanged;
		public event EventHandler SelectionChanged;

		/// <summary>Replacing the list keeps the selected object if the new list has it.</summary>
		public IList<T> Objects
		{
			get => m_objects;
			set
			{
				var oldIndex = m_selectedIndex;
				var selected = SelectedObject;
				m_objects = value ?? new List<T>();
				m_selectedIndex = oldIndex >= 0 ? m_objects.IndexOf(selected) : -1;
				ObjectsChanged?.Invoke(this, EventArgs.Empty);
				if (m_selectedIndex != oldIndex)
					SelectionChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>An index outside Objects becomes -1.</summary>
		public int SelectedIndex
		{
			get => m_selectedIndex;
			set
			{
				var index = value >= 0 && value < m_objects.Count ? value : -1;
				if (index == m_selectedIndex)
					return;
				m_selectedIndex = index;
				SelectionChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>default(T) when nothing is selected; setting an object not in Objects selects none.</summary>
		public T SelectedObject
		{
			get => m_selectedIndex >= 0 ? m_objects[m_selectedIndex] : default(T);
			set => SelectedIndex = m_objects.IndexOf(value);
		}

		public string Describe(T item)
		{
			return m_describe(item);
		}
	}
}
