/*
 * Exercises the HID/DPI hardware service and the HID setting access against a simulated mouse kept
 * in static state: DeviceList entries, the plugged-in seed in Seeds.Instance and DeviceChanged
 * broadcasts on EventsInstance. Because every test changes that shared state, parallel test runs
 * are turned off for the assembly. PluggedMouse sets all three up when built and undoes them on
 * Dispose, so each test wraps its device work in a using block. RecordedSetting stands in for a
 * real setting, letting a test see the bytes the access wrote or read, or whether it fell back to
 * factory defaults.
 */
using System;
using Xunit;
using Zalvazo.Branding.Mainstream.Models.Device;
using Zalvazo.Branding.Mainstream.Services.Hardware;
using Zalvazo.Branding.Mainstream.Services.Settings;
using Zalvazo.CustomArgs;
using Zalvazo.DeviceSeeds;
using Zalvazo.Devices;
using Zalvazo.ProfileEvents;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zalvazo.Branding.Mainstream.Tests
{
    /// <summary>A setting with one feature report that remembers what it was given.</summary>
    internal class RecordedSetting : IHidSetting
    {
        public byte FeatureId { get; set; }
        /// <summary>
        /// Starts as an empty array, so Serialize before any Deserialize yields zero bytes rather
        /// than null.
        /// </summary>
        public byte[] Values = new byte[0];
        /// <summary>
        /// Set only by FactoryDefault; the tests use it to tell a fallback from a read that reached
        /// the device.
        /// </summary>
        public bool WasReset;

        public byte[] Serialize() { return Values; }
        public void Deserialize(byte[] bytes) { Values = bytes; }
        public void FactoryDefault() { WasReset = true; }
    }

    /// <summary>Plugs the simulated mouse in and out the way the host does.</summary>
    internal sealed class PluggedMouse : IDisposable
    {
        public const string DpiLink = @"\\?\test#dpi";
        public const string HidLink = @"\\?\test#hid";

        public PluggedMouse(bool broadcast = true)
        {
            // The DPI link is registered under Guid.Empty and the HID link under
            // HidDevice.InterfaceGuid, both with the same 0x1234 and 0x5678 arguments.
            DeviceList.Connect(Guid.Empty, DpiLink, 0x1234, 0x5678, 0);
            DeviceList.Connect(HidDevice.InterfaceGuid, HidLink, 0x1234, 0x5678, 8);
            Seeds.Instance.PluggedInSeed = new Seed { Alias = Guid.NewGuid(), LinkName = DpiLink };
            // With broadcast false the mouse is registered without being announced; no test here
            // passes false.
            if (broadcast)
                EventsInstance.Events.DeviceChanged.Broadcast(new DeviceChangedArgs());
        }

        public void Dispose()
        {
            // Both links and the seed are removed before the broadcast, so listeners handling it
            // find the mouse gone.
            DeviceList.Disconnect(DpiLink);
            DeviceList.Disconnect(HidLink);
            Seeds.Instance.PluggedInSeed = null;
            EventsInstance.Events.DeviceChanged.Broadcast(new DeviceChangedArgs());
        }
    }

    public class HardwareTests
    {
        [Fact]
        public void HardwareServiceFollowsDevicePluggedInAndPulledOut()
        {
            var service = new HidDpiHardwareService();
            int changes = 0;
            // Counts HardwareChanged; the asserts below expect one per plug-in or pull-out and
            // none for a repeated event while the same mouse stays.
            service.HardwareChanged += delegate { changes++; };
            service.Initialize();
            try
            {
                DpiDevice dpi;
                HidDevice hid;
                using (new PluggedMouse())
                {
                    dpi = service.DpiDevice;
                    hid = service.HidDevice;
                    Assert.Equal(PluggedMouse.DpiLink, dpi.LinkName);
                    Assert.Equal(PluggedMouse.HidLink, hid.LinkName);
                    Assert.NotNull(service.TorontoDevice);
                    Assert.Equal(1, changes);

                    // A change event while the same mouse stays plugged in leaves no new handle open.
                    int open = dpi.OpenHandles;
                    EventsInstance.Events.DeviceChanged.Broadcast(new DeviceChangedArgs());
                    Assert.Same(dpi, service.DpiDevice);
                    // Equal handle counts before and after show the repeated event kept the same
                    // DpiDevice without opening it again.
                    Assert.Equal(open, dpi.OpenHandles);
                    Assert.Equal(1, changes);
                }
                Assert.Null(service.DpiDevice);
                Assert.Null(service.HidDevice);
                Assert.Equal(2, changes);
                // After the pull-out the service has closed both devices it held, down to zero
                // open handles each.
                Assert.Equal(0, dpi.OpenHandles);
                Assert.Equal(0, hid.OpenHandles);

                // A plugged-in device that can't be opened closes the one held before.
                using (new PluggedMouse())
                {
                    dpi = service.DpiDevice;
                    // The seed now names a link DeviceList never registered, so the next change
                    // event finds nothing to open.
                    Seeds.Instance.PluggedInSeed = new Seed { Alias = Guid.NewGuid(), LinkName = @"\\?\test#gone" };
                    EventsInstance.Events.DeviceChanged.Broadcast(new DeviceChangedArgs());
                    Assert.Null(service.DpiDevice);
                    Assert.Equal(0, dpi.OpenHandles);
                }
            }
            finally
            {
                // In finally, so the service is uninitialized even when an assertion throws.
                service.Uninitialize();
            }
        }

        [Fact]
        public void SettingAccessWritesWithFeatureIdInFrontAndReadsWithoutIt()
        {
            var service = new HidDpiHardwareService();
            service.Initialize();
            try
            {
                using (new PluggedMouse())
                {
                    var access = new HidSettingAccess(service);
                    byte changed = 0;
                    access.SettingChanged += (s, e) => changed = e.FeatureChanged;

                    access.Write(new RecordedSetting { FeatureId = 5, Values = new byte[] { 10, 20, 30 } });
                    // The stored report is the feature id 5 followed by the setting's three bytes,
                    // padded with zeros to eight bytes.
                    Assert.Equal(new byte[] { 5, 10, 20, 30, 0, 0, 0, 0 }, service.HidDevice.GetFeature(5, 0));
                    Assert.Equal(5, changed);

                    var read = new RecordedSetting { FeatureId = 5 };
                    access.Read(read);
                    // Read hands the setting the seven bytes after the id, trailing zeros
                    // included, and does not fall back to FactoryDefault.
                    Assert.Equal(new byte[] { 10, 20, 30, 0, 0, 0, 0 }, read.Values);
                    Assert.False(read.WasReset);
                }
            }
            finally
            {
                service.Uninitialize();
            }
        }

        [Fact]
        public void SettingAccessFallsBackToFactoryDefaultsWithoutDevice()
        {
            // The service is never initialized and no mouse is plugged, so the access sees no
            // hardware.
            var access = new HidSettingAccess(new HidDpiHardwareService());
            bool raised = false;
            access.SettingChanged += delegate { raised = true; };
            var setting = new RecordedSetting { FeatureId = 2 };

            access.Read(setting);

            Assert.False(access.HardwareAvailable);
            Assert.True(setting.WasReset);
            // The fallback resets the setting but raises no SettingChanged.
            Assert.False(raised);
        }
    }
}
