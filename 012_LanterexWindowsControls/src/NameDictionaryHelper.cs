/*
 * Picks the name of a font or face for display: the one in the user's language, else the English
 * one, else the first there is.
 */
namespace Lanterex.Windows.Controls
{
    using System.Globalization;
    using System.Linq;
    using System.Windows.Markup;
    using System.Windows.Media;

    internal static class NameDictionaryHelper
    {
        public static string GetDisplayName(LanguageSpecificStringDictionary nameDictionary)
        {
            string name;
            if (nameDictionary.TryGetValue(XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.IetfLanguageTag), out name))
                return name;
            if (nameDictionary.TryGetValue(XmlLanguage.GetLanguage("en-us"), out name))
                return name;
            return nameDictionary.Select(pair => pair.Value).FirstOrDefault() ?? string.Empty;
        }
    }
}
