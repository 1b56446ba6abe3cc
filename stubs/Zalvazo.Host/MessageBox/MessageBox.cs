// Stand-in for the host's dialog library (Zalvazo.MessageBox), written from this project's callers:
// it shows the system's message box.
using System.Windows;

namespace Zalvazo
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string text, string caption)
        {
            return System.Windows.MessageBox.Show(text, caption);
        }

        /// <summary>The caption comes first here; the visibility is that of the dialog's details, which this stand-in has none of.</summary>
        public static MessageBoxResult Show(string caption, string text, Visibility detailsVisibility)
        {
            return System.Windows.MessageBox.Show(text, caption);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(text, caption, button, icon);
        }

        /// <summary>Message boxes that read right to left where the language does.</summary>
        public static class RtlAwareMessageBox
        {
            public static MessageBoxResult MessageBoxOK(string text, string caption)
            {
                MessageBoxOptions options = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : MessageBoxOptions.None;
                return System.Windows.MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.OK, options);
            }
        }
    }
}
