/*
 * Settings contract: display flags, fallback rules, and tags for the current, fallback and
 * per-purpose substitution languages.
 */
namespace LANNOLIX.Localization
{
	public interface ILocalizationSettings
	{
		bool displayLanguageTagsInText { get; }
		bool displayStringIds { get; }
		bool markMissingStrings { get; }
		int FallbackRules { get; }

		void InitSettings();
		string GetLanguageTag();
		string FallbackLanguageTag();
		string GetSubstitutionLanguageTag(string forPurpose);
	}
}
