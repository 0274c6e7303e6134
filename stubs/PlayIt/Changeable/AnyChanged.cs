// Stand-in for the PlayIt framework: one action run whenever any of several properties changes.
using System;

namespace PlayIt.Changeable
{
	public static class AnyChanged
	{
		public static Watch<T> These<T>(params ChangeableProperty<T>[] properties)
		{
			return new Watch<T>(properties);
		}

		public sealed class Watch<T>
		{
			private readonly ChangeableProperty<T>[] m_properties;

			internal Watch(ChangeableProperty<T>[] properties)
			{
				m_properties = properties;
			}

			/// <summary>
			/// Runs action on the thread that set the value, after each change of any property.
			/// </summary>
			public void Then(Action action)
			{
				foreach (var property in m_properties)
					property.Changed += (sender, args) => action();
			}
		}
	}
}
