// Stand-in for the localization plug-in's language codes (the plug-in is not served by any
// registry here): the upper-case codes of common languages, as LocalizationSettings.GetLanguageEnum
// matches them by name.
public enum LanguageCode
{
	EN,
	FR,
	DE,
	ES,
	IT,
	PT,
	RU,
	ZH,
	JA,
	KO,
}
