/*
 * Checks the settings view model's factory reset and that a HidSettingAccess built without a
 * service follows the mouse PluggedMouse plugs in. ResettingItem resets and writes its one
 * setting, but first reads feature 1 straight from the HID link to note whether a save had already
 * reached the device, which lets the test check that every reset comes before the save.
 */
using System.Collections.Generic;
using Xunit;
using Zalvazo.Branding.Mainstream.Services.Settings;
using Zalvazo.Branding.Mainstream.ViewModels;
using Zalvazo.Devices;
using Zalvazo.WPF_ControlLib.MVVM;

namespace Zalvazo.Branding.Mainstream.Tests
{
    /// <summary>A setting item that resets its one setting and writes it, noting whether the device was already saved.</summary>
    internal class ResettingItem : ISettingItemViewModel
    {
        private readonly ISettingsAccess m_access;
        public readonly RecordedSetting Setting;
        public bool SavedBeforeReset;

        public ResettingItem(ISettingsAccess access, byte featureId)
        {
            m_access = access;
            // Values holds the feature id itself, and FactoryDefault leaves it unchanged, so the
            // byte after the id in each device report shows which item wrote it.
            Setting = new RecordedSetting { FeatureId = featureId, Values = new byte[] { featureId } };
        }

        public bool DeviceAvailable { get { return m_access.HardwareAvailable; } }
        public string Name { get { return "Item"; } }
        public DelegateCommand Apply { get { return null; } }
        public DelegateCommand Reset { get { return null; } }
        public void GetLatestValues() { }

        public void ResetToFactoryDefaults()
        {
            // Byte 0 of feature 1 is its id; byte 1 reads 1 once the save has been written.
            SavedBeforeReset = new HidDevice(PluggedMouse.HidLink).GetFeature(1, 0)[1] == 1;
            Setting.FactoryDefault();
            m_access.Write(Setting);
        }
    }

    public class SettingsTests
    {
        [Fact]
        public void ResetToFactoryDefaultsResetsEveryItemThenSavesToDevice()
        {
            var access = new HidSettingAccess();
            var items = new List<ISettingItemViewModel> { new ResettingItem(access, 2), new ResettingItem(access, 3) };
            var settings = new SettingViewModel(items, access);

            using (new PluggedMouse())
            {
                settings.ResetToFactoryDefaults.Execute(null);

                var device = new HidDevice(PluggedMouse.HidLink);
                foreach (ResettingItem item in items)
                {
                    Assert.True(item.Setting.WasReset);
                    // False for every item means each item's reset ran before the save.
                    Assert.False(item.SavedBeforeReset);
                    Assert.Equal(item.Setting.FeatureId, device.GetFeature(item.Setting.FeatureId, 0)[1]);
                }
                // Feature 1 reads back as id 1 followed by 1, the save written after the resets.
                Assert.Equal(new byte[] { 1, 1 }, device.GetFeature(1, 0)[0..2]);
            }
        }

        [Fact]
        public void SettingAccessFollowsTheDeviceTheHostPlugsIn()
        {
            var access = new HidSettingAccess();
            // Built before any mouse is plugged, the access reports hardware only while
            // PluggedMouse holds one connected.
            Assert.False(access.HardwareAvailable);

            using (new PluggedMouse())
                Assert.True(access.HardwareAvailable);

            Assert.False(access.HardwareAvailable);
        }
    }
}
