// Stand-in for the host's localization library (Zalvazo.Localization), written from this project's callers.
using System.Reflection;

namespace Zalvazo.Localization
{
    public static partial class Language
    {
        /// <summary>The string of the program's string table (Localize) named by the key; a key the table lacks is returned as it is.</summary>
        public static string GetString(string key)
        {
            PropertyInfo property = typeof(Pr0fileEditorForms.Localize).GetProperty(key ?? string.Empty, BindingFlags.Public | BindingFlags.Static);
            return property == null ? key : (string)property.GetValue(null);
        }
    }
}
