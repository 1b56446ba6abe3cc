// Stand-in for the host's localization library (Zalvazo.Localization), written from this project's callers.
using System.Reflection;
using System.Windows.Controls;

namespace Zalvazo.Localization
{
    /// <summary>A tab whose header is the host's string named by LocalizationReference (the reference itself when there is none).</summary>
    public class TabItemWithLocalization : TabItem
    {
        public string LocalizationReference { get; set; }

        public void ApplyLocalizationStrings()
        {
            PropertyInfo text = LocalizationReference == null ? null : typeof(Pr0fileEditorForms.Localize).GetProperty(LocalizationReference, BindingFlags.Public | BindingFlags.Static);
            Header = text == null ? LocalizationReference : text.GetValue(null);
        }
    }
}
