/*
 * Subclasses TabControl to carry content and a command for two extra buttons, one for Windows
 * settings and one for resetting to factory defaults, as dependency properties a template can
 * bind. No static constructor re-keys the default style, so it keeps the style TabControl resolves
 * unless a style is set on it. The Category and DisplayName attributes group the four wrapper
 * properties under one heading in a designer's property grid.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Zalvazo.Branding.Mainstream.Components.SettingsTabControl
{
    public class SettingsTabControl : TabControl
    {
        #region DependencyProperties
        /// <summary>
        /// The content defaults to null. The cast to PropertyChangedCallback only picks the
        /// metadata constructor overload and adds no callback.
        /// </summary>
        public static readonly DependencyProperty WindowsSettingsButtonContentProperty =
            DependencyProperty.Register("WindowsSettingsButtonContent", typeof(object), typeof(SettingsTabControl), new FrameworkPropertyMetadata((System.Windows.PropertyChangedCallback)null));

        /// <summary>
        /// Defaults to null, so the button has no command until the owner sets one.
        /// </summary>
        public static readonly DependencyProperty WindowsSettingsButtonCommandProperty =
            DependencyProperty.Register("WindowsSettingsButtonCommand", typeof(ICommand), typeof(SettingsTabControl), new FrameworkPropertyMetadata());

        /// <summary>
        /// Defaults to an empty string but is typed as object, so a template can receive plain text
        /// or any other content.
        /// </summary>
        public static readonly DependencyProperty ResetToFactoryDefaultsContentProperty =
            DependencyProperty.Register("ResetToFactoryDefaultsContent", typeof(object), typeof(SettingsTabControl), new FrameworkPropertyMetadata(string.Empty));

        public static readonly DependencyProperty ResetToFactoryDefaultsCommandProperty =
            DependencyProperty.Register("ResetToFactoryDefaultsCommand", typeof(ICommand), typeof(SettingsTabControl), new FrameworkPropertyMetadata());

        #endregion

        #region Additional Properties

        [Category("Settings Tab Control")]
        [DisplayName("Windows Settings Content")]
        public object WindowsSettingsButtonContent
        {
            // Returned as object with no cast, so content of any type passes through unchanged.
            get { return GetValue(WindowsSettingsButtonContentProperty); }
            set { SetValue(WindowsSettingsButtonContentProperty, value); }
        }

        [Category("Settings Tab Control")]
        [DisplayName("Windows Settings Command")]
        public ICommand WindowsSettingsButtonCommand
        {
            get { return (ICommand)GetValue(WindowsSettingsButtonCommandProperty); }
            set { SetValue(WindowsSettingsButtonCommandProperty, value); }
        }

        [Category("Settings Tab Control")]
        [DisplayName("Reset to Factory Default Content")]
        public object ResetToFactoryDefaultsContent
        {
            get { return GetValue(ResetToFactoryDefaultsContentProperty); }
            set { SetValue(ResetToFactoryDefaultsContentProperty, value); }
        }

        [Category("Settings Tab Control")]
        [DisplayName("Reset to Factory Default Command")]
        public ICommand ResetToFactoryDefaultsCommand
        {
            get { return (ICommand)GetValue(ResetToFactoryDefaultsCommandProperty); }
            set { SetValue(ResetToFactoryDefaultsCommandProperty, value); }
        }

        #endregion
    }
}
