// Stand-in for I2 Localization's LocalizationManager: only the current language name.
namespace I2.Loc
{
	public static class LocalizationManager
	{
		public static string CurrentLanguage = "";
	}
}
