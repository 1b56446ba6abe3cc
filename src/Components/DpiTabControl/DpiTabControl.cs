/*
 * Subclasses TabControl to add one string Header dependency property. Its static constructor
 * re-keys the default style to this type, so a theme style keyed on DpiTabControl supplies its
 * look.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zalvazo.Branding.Mainstream.Components.DpiTabControl
{
    public class DpiTabControl : TabControl
    {
        /// <summary>
        /// The default is an empty string, not null, so an unset Header reads as "".
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(DpiTabControl), new FrameworkPropertyMetadata(string.Empty));

        static DpiTabControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DpiTabControl), new FrameworkPropertyMetadata(typeof(DpiTabControl)));
        }

        public string Header
        {
            get
            {
                return (string)GetValue(HeaderProperty);
            }
            set
            {
                SetValue(HeaderProperty, value);
            }
        }
    }
}
