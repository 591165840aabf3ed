/*
 * Builds a button image name from a base name, a suffix for the language of the shared culture,
 * and a pressed flag.
 */
namespace Norterio.Common.Localization
{
    public static class LocalizationHelper
    {
	    public const string MainAssemblyName = "Norterio.SetGame";
        public static string GetLocalizedButtonName(string name, bool pressed)
        {
            // Russian and German add their code before the pressed suffix, so "start" pressed in
            // German gives "start_de_pressed". Any other language, the invariant culture included,
            // keeps the bare name, as in "start_pressed".
            switch (ResourceManager.Instance.Culture.TwoLetterISOLanguageName)
            {
                case "ru":
                    if (!pressed)
                        return string.Format("{0}_ru", name);
                    return string.Format("{0}_ru_pressed", name);
                case "de":
                    if (!pressed)
                        return string.Format("{0}_de", name);
                    return string.Format("{0}_de_pressed", name);
                default:
                    if (!pressed)
				        return string.Format("{0}", name);
				    return string.Format("{0}_pressed", name);
            }               
        }
    }
}
