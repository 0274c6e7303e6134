// Stand-in for the PlayIt framework: settings kept as an XML file.
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace PlayIt.Common
{
	/// <summary>
	/// Keeps the settings in an XML file (XmlSerializer: T's public read-write properties). The file
	/// is read once; each GetSettings deserializes a fresh copy of the last saved settings, for the
	/// caller to edit and hand back through SetSettings. A missing or unreadable file gives new T().
	/// SettingsChanged is raised on SetSettings's thread after each save.
	/// </summary>
	public class FileSettingsService<T> : ISettingsService<T>, ISettingsProvider<T> where T : new()
	{
		private static readonly XmlSerializer m_serializer = new XmlSerializer(typeof(T));

		private readonly object m_lock = new object();
		private readonly string m_path;
		private byte[] m_saved;

		public FileSettingsService(string path)
		{
			m_path = path ?? throw new ArgumentNullException(nameof(path));
			m_saved = _Serialize(_Load());
		}

		public event EventHandler SettingsChanged;

		public T GetSettings()
		{
			using (var stream = new MemoryStream(Volatile.Read(ref m_saved), false))
				return _Deserialize(stream);
		}

		/// <summary>
		/// A failed write is reported and the settings are still kept for this run.
		/// </summary>
		public void SetSettings(T settings)
		{
			var bytes = _Serialize(settings);
			lock (m_lock)
			{
				Volatile.Write(ref m_saved, bytes);
				try
				{
					_Write(bytes);
				}
				catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
				{
					FailureReport.Write($"Saving settings to {m_path}", exception);
				}
			}
			SettingsChanged?.Invoke(this, EventArgs.Empty);
		}

		private T _Load()
		{
			try
			{
				using (var stream = File.OpenRead(m_path))
					return _Deserialize(stream);
			}
			catch (Exception exception) when (exception is FileNotFoundException || exception is DirectoryNotFoundException)
			{
				return new T();
			}
			catch (Exception exception)
			{
				FailureReport.Write($"Reading settings from {m_path}", exception);
				return new T();
			}
		}

		private void _Write(byte[] bytes)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_path)));
			File.WriteAllBytes(m_path, bytes);
		}

		private static byte[] _Serialize(T settings)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
					m_serializer.Serialize(writer, settings);
				return stream.ToArray();
			}
		}

		private static T _Deserialize(Stream stream)
		{
			return m_serializer.Deserialize(stream) is T settings ? settings : new T();
		}
	}
}
