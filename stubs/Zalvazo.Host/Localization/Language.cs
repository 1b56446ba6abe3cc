// Stand-in for the host's localization library (Zalvazo.Localization), written from this project's callers.
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Zalvazo.Localization
{
    /// <summary>A language the program offers; converts to its culture.</summary>
    public class LanguageInfo
    {
        private readonly CultureInfo m_culture;

        public LanguageInfo(CultureInfo culture)
        {
            m_culture = culture;
        }

        public static explicit operator CultureInfo(LanguageInfo info)
        {
            return info == null ? null : info.m_culture;
        }

        public override string ToString()
        {
            return m_culture.NativeName;
        }
    }

    public static partial class Language
    {
        private static readonly string[] s_supported = { "en-US", "de-DE", "fr-FR", "es-ES", "it-IT" };

        public static List<LanguageInfo> SupportedLanguages()
        {
            List<LanguageInfo> languages = new List<LanguageInfo>();
            foreach (string name in s_supported)
                languages.Add(new LanguageInfo(CultureInfo.GetCultureInfo(name)));
            return languages;
        }

        /// <summary>Makes the culture the current UI culture; a null culture changes nothing.</summary>
        public static void SetCulture(CultureInfo culture)
        {
            if (culture == null)
                return;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}
