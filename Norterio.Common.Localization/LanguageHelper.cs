/*
 * Maps between the three supported languages, neutral cultures and English language names. In
 * every direction, English is the fallback for anything not recognised.
 */
using System.Globalization;

namespace Norterio.Common.Localization
{
    public enum SelectedLanguage
    {
		Russian = 0, 
		English,
		German
    }

    public static class LanguageHelper
    {
        public static CultureInfo GetCultureInfo(SelectedLanguage language)
        {
            // Returns a new neutral culture on each call, and an undefined enum value also yields
            // English.
            switch (language)
            {
                case SelectedLanguage.Russian:
                    return new CultureInfo("ru");
                case SelectedLanguage.German:
                    return new CultureInfo("de");
                case SelectedLanguage.English:
                default:
                    return new CultureInfo("en");
            }
        }

        public static SelectedLanguage GetSelectedLanguageFromCultureInfo(CultureInfo cultureInfo)
        {
            // Matching on the two-letter code accepts specific cultures too, so de-AT gives
            // German. The invariant culture, whose code is iv, gives English.
            switch (cultureInfo.TwoLetterISOLanguageName)
            {
                case "ru":
                    return SelectedLanguage.Russian;
                case "de":
                    return SelectedLanguage.German;
                    
            }
            return SelectedLanguage.English;
        }

        public static string GetLanguageName(SelectedLanguage selectedLanguage)
        {
            switch (selectedLanguage)
            {
                case SelectedLanguage.German:
                    return "German";
                case SelectedLanguage.Russian:
                    return "Russian";
                case SelectedLanguage.English:
                default:
                    return "English";
            }
        }

        public static SelectedLanguage GetLanguage(string fullLanguageName)
        {
            // The comparison is exact and case-sensitive, so "german" gives English, while the
            // names produced by GetLanguageName round-trip unchanged.
            switch (fullLanguageName)
            {
                case "German":
                    return SelectedLanguage.German;
                case "Russian":
                    return SelectedLanguage.Russian;
                default:
                    return SelectedLanguage.English;
            }            
        }
    }
}
