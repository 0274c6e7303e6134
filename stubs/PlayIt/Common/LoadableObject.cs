// Stand-in for the PlayIt framework: a value loaded in the background.
using System;
using PlayIt.Interfaces;

namespace PlayIt.Common
{
	/// <summary>
	/// BeginLoad runs the loader through the task runner, stores the result in Object, then raises
	/// OnLoaded on that thread. A handler added after loading has finished is called at once, so
	/// subscribing after BeginLoad (as callers do) never misses the result. A loader that throws is
	/// reported by the task runner, and OnLoaded is then not raised.
	/// </summary>
	public class LoadableObject<T>
	{
		private readonly ITaskRunner m_taskRunner;
		private readonly object m_lock = new object();
		private EventHandler m_onLoaded;
		private bool m_loaded;
		private T m_object;

		public LoadableObject(ITaskRunner taskRunner)
		{
			m_taskRunner = taskRunner ?? throw new ArgumentNullException(nameof(taskRunner));
		}

		public event EventHandler OnLoaded
		{
			add
			{
				lock (m_lock)
				{
					if (!m_loaded)
					{
						m_onLoaded += value;
						return;
					}
				}
				value?.Invoke(this, EventArgs.Empty);
			}
			remove
			{
				lock (m_lock)
					m_onLoaded -= value;
			}
		}

		public T Object
		{
			get
			{
				lock (m_lock)
					return m_object;
			}
		}

		/// <summary>
		/// The loader may report progress from 0 to 1; nothing here reads it.
		/// </summary>
		public void BeginLoad(Func<IProgress<float>, T> load)
		{
			m_taskRunner.Execute(() =>
			{
				var result = load(new Progress<float>());
				EventHandler handlers;
				lock (m_lock)
				{
					m_object = result;
					m_loaded = true;
					handlers = m_onLoaded;
					m_onLoaded = null;
				}
				handlers?.Invoke(this, EventArgs.Empty);
			});
		}
	}
}
