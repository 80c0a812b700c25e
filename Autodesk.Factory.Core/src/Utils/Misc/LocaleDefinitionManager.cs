using System.Globalization;

namespace Autodesk.Factory.Utils.Misc
{
    /// <summary>The language the help is shown in, e.g. en-US.</summary>
    public class LocaleDefinition
    {
        public LocaleDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class LocaleDefinitionManager
    {
        public const string DefaultLocale = "en-US";

        /// <summary>The locale of a language key such as "en-US" or "de-DE"; the default for a key no culture has.</summary>
        public static LocaleDefinition GetLocaleDefinitionFromLanguageKey(string languageKey)
        {
            try
            {
                return new LocaleDefinition(string.IsNullOrEmpty(languageKey) ? DefaultLocale : CultureInfo.GetCultureInfo(languageKey).Name);
            }
            catch (CultureNotFoundException)
            {
                return new LocaleDefinition(DefaultLocale);
            }
        }
    }
}
