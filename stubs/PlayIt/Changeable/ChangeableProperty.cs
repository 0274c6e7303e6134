// Stand-in for the PlayIt framework (the maker's own library, which no registry serves): a value
// that raises Changed when it is set to a different value.
using System;
using System.Collections.Generic;

namespace PlayIt.Changeable
{
	public class ChangeableProperty<T>
	{
		private T m_value;

		public ChangeableProperty()
		{
		}

		public ChangeableProperty(T initial)
		{
			m_value = initial;
		}

		public event EventHandler<ChangedEventArgs<T>> Changed;

		/// <summary>
		/// Setting an equal value raises nothing, so a handler may set the value it was given.
		/// </summary>
		public T Value
		{
			get => m_value;
			set
			{
				var old = m_value;
				if (EqualityComparer<T>.Default.Equals(old, value))
					return;
				m_value = value;
				Changed?.Invoke(this, new ChangedEventArgs<T>(old, value));
			}
		}

		public static implicit operator T(ChangeableProperty<T> property)
		{
			return property.Value;
		}

		public override string ToString()
		{
			return m_value?.ToString();
		}
	}

	public class ChangedEventArgs<T> : EventArgs
	{
		public ChangedEventArgs(T oldValue, T newValue)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}

		public T OldValue { get; }
		public T NewValue { get; }
	}
}
