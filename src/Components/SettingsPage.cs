/*
 * Provides a lookless Control that holds, as dependency properties, a sequence of setting item
 * view models, two commands and two caption strings for a template to bind, as a settings list
 * plus two action buttons. The static constructor re-keys the default style to SettingsPage, so
 * its look comes from a theme style keyed on this type. The CLR properties below only wrap
 * GetValue and SetValue. Bindings and styles set the dependency properties directly and skip these
 * wrappers, so logic placed in a setter would not run for them.
 */
using Zalvazo.Branding.Mainstream.ViewModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zalvazo.Branding.Mainstream.Components
{
    public class SettingsPage : Control
    {
        static SettingsPage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SettingsPage), new FrameworkPropertyMetadata(typeof(SettingsPage)));
        }

        /// <summary>
        /// UIPropertyMetadata is given no default, so the source stays null until something sets or
        /// binds it.
        /// </summary>
        public static readonly DependencyProperty SettingComponentsSourceProperty = DependencyProperty.Register("SettingComponentsSource", typeof(IEnumerable<ISettingItemViewModel>), typeof(SettingsPage), new UIPropertyMetadata());

        /// <summary>
        /// Both commands default to null, so a button bound to either has no command until the
        /// owner supplies one.
        /// </summary>
        public static readonly DependencyProperty WindowsSettingsCommandProperty = DependencyProperty.Register("WindowsSettingsCommand", typeof(ICommand), typeof(SettingsPage), new FrameworkPropertyMetadata());

        public static readonly DependencyProperty ResetToFactoryDefaultsCommandProperty = DependencyProperty.Register("ResetToFactoryDefaultsCommand", typeof(ICommand), typeof(SettingsPage), new FrameworkPropertyMetadata());

        /// <summary>
        /// The two caption strings default to fixed English text. Setting or binding the property
        /// replaces that text.
        /// </summary>
        public static readonly DependencyProperty WindowsMouseSettingStringProperty = DependencyProperty.Register("WindowsMouseSettingString", typeof(string), typeof(SettingsPage), new UIPropertyMetadata("Windows Mouse Settings"));

        public static readonly DependencyProperty ResetToFactoryStringProperty = DependencyProperty.Register("ResetToFactoryString", typeof(string), typeof(SettingsPage), new UIPropertyMetadata("Reset To Factory Defaults"));

        public IEnumerable<ISettingItemViewModel> SettingComponentsSource
        {
            get
            {
                // A reference cast of null yields null, so an unset source comes back as null
                // rather than throwing.
                return (IEnumerable<ISettingItemViewModel>)GetValue(SettingComponentsSourceProperty);
            }
            set
            {
                SetValue(SettingComponentsSourceProperty, value);
            }
        }

        public ICommand WindowsSettingsCommand
        {
            get
            {
                return (ICommand)GetValue(WindowsSettingsCommandProperty);
            }
            set
            {
                SetValue(WindowsSettingsCommandProperty, value);
            }
        }

        public ICommand ResetToFactoryDefaultsCommand
        {
            get
            {
                return (ICommand)GetValue(ResetToFactoryDefaultsCommandProperty);
            }
            set
            {
                SetValue(ResetToFactoryDefaultsCommandProperty, value);
            }
        }

        public string WindowsMouseSettingString
        {
            get
            {
                return (string)GetValue(WindowsMouseSettingStringProperty);
            }
            set
            {
                SetValue(WindowsMouseSettingStringProperty, value);
            }
        }

        public string ResetToFactoryString
        {
            get
            {
                return (string)GetValue(ResetToFactoryStringProperty);
            }
            set
            {
                SetValue(ResetToFactoryStringProperty, value);
            }
        }
    }
}
