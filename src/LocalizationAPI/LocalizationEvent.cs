/*
 * Named event; LOCALE_CHANGE is the only name constant it defines.
 */
namespace LANNOLIX.Localization
{
	public class LocalizationEvent
	{
		public const string LOCALE_CHANGE = "LOCALE_CHANGE";

		public string name;
	}
}
