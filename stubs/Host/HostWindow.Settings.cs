// Stand-in for the host program: places the device settings page - the setting items over the
// plug-in's HID setting access, in the settings tab strip, each shown with its value - and reloads the
// items when the device changes.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Zalvazo.Branding.Mainstream;
using Zalvazo.Branding.Mainstream.Components;
using Zalvazo.Branding.Mainstream.Components.SettingsTabControl;
using Zalvazo.Branding.Mainstream.Services.Settings;
using Zalvazo.Branding.Mainstream.ViewModels;
using Zalvazo.ProfileEvents;

namespace Host
{
    public partial class HostWindow
    {
        partial void AddSettingsPage(Mainstream view)
        {
            HidSettingAccess access = new HidSettingAccess();
            SettingViewModel settings = new SettingViewModel(new List<ISettingItemViewModel> { new FeatureReportSetting("Sensitivity", 2, 5, access) }, access);
            EventsInstance.Events.DeviceChanged.Register(args => settings.ReloadAllItems());

            SettingsPage page = new SettingsPage();
            // The sensitivity's own content on the page: its value, 0 to 255 (one byte).
            FrameworkElementFactory valueEditor = new FrameworkElementFactory(typeof(TextBox));
            valueEditor.SetValue(FrameworkElement.WidthProperty, 40.0);
            valueEditor.SetBinding(TextBox.TextProperty, new Binding("Value") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            page.Resources.Add(new DataTemplateKey(typeof(FeatureReportSetting)), new DataTemplate(typeof(FeatureReportSetting)) { VisualTree = valueEditor });
            page.SetBinding(SettingsPage.SettingComponentsSourceProperty, new Binding("SettingList"));
            page.SetBinding(SettingsPage.WindowsSettingsCommandProperty, new Binding("LoadWindowSettings"));
            page.SetBinding(SettingsPage.ResetToFactoryDefaultsCommandProperty, new Binding("ResetToFactoryDefaults"));

            SettingsTabControl tabs = new SettingsTabControl { DataContext = settings, WindowsSettingsButtonContent = page.WindowsMouseSettingString, ResetToFactoryDefaultsContent = page.ResetToFactoryString };
            tabs.SetBinding(SettingsTabControl.WindowsSettingsButtonCommandProperty, new Binding("LoadWindowSettings"));
            tabs.SetBinding(SettingsTabControl.ResetToFactoryDefaultsCommandProperty, new Binding("ResetToFactoryDefaults"));
            tabs.Items.Add(new TabItem { Header = "Mouse", Content = page });
            AddPage(view, "Settings", tabs);
        }
    }
}
