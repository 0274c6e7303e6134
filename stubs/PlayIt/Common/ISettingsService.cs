// Stand-in for the PlayIt framework: reading and saving a settings object.
namespace PlayIt.Common
{
	/// <summary>
	/// GetSettings returns a copy; changes to it are kept only once passed to SetSettings.
	/// </summary>
	public interface ISettingsService<T>
	{
		T GetSettings();
		void SetSettings(T settings);
	}

	public interface ISettingsProvider<T>
	{
		T GetSettings();
	}
}
