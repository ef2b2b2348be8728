/*
 * A ScriptableObject asset holding localization options, with a helper that maps a language code
 * string to a LanguageCode value.
 */
using UnityEngine;

[System.Serializable]
public class LocalizationSettings : ScriptableObject
{
	public string[] sheetTitles;
	
	public bool useSystemLanguagePerDefault = true;
	public string defaultLangCode = "EN";
	
	/// <summary>
	/// Upper-cases the input and compares it with each enum name, so "en" finds EN. An unmatched
	/// code logs an error and returns EN.
	/// </summary>
	public static LanguageCode GetLanguageEnum( string langCode )
	{
        langCode = langCode.ToUpper();
		foreach( LanguageCode v in System.Enum.GetValues( typeof( LanguageCode )) )
		{
			if( (v + string.Empty ) == langCode )
			{
				return v;
			}
		}
		Debug.LogError( "ERORR: There is no language: [" + langCode + "]");
		return LanguageCode.EN;
	}
}
