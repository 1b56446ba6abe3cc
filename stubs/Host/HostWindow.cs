// Stand-in for the host program: creates the plug-in's main view in a 900 x 675 window, hands it a
// simulated device and the pages, and ends it when the window closes. It runs on Windows only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Zalvazo.Branding.Mainstream;
using Zalvazo.CustomArgs;
using Zalvazo.DeviceSeeds;
using Zalvazo.Devices;
using Zalvazo.ProfileEvents;

namespace Host
{
    public partial class HostWindow : Window
    {
        private const uint Vid = 0x1234;
        private const uint Pid = 0x5678;

        private readonly Mainstream m_view;
        private readonly Seed m_seed;

        public HostWindow()
        {
            Title = "Host";
            Width = 900;
            Height = 675;

            m_seed = new Seed { Alias = Guid.NewGuid(), Name = "Mouse", LinkName = @"\\?\hid#vid_1234&pid_5678#dpi" };
            Seeds.Instance.CurSeed = m_seed;

            m_view = new Mainstream();
            m_view.SoftwareVersionString = "SOFTWARE 1.0.0.0";
            m_view.DriverVersionString = "DRIVER 1.0.0.0";
            m_view.FirmwareVersionString = "FIRMWARE 1.0";
            m_view.Close_Clicked += delegate { Close(); };
            m_view.Minimize_Clicked += delegate { WindowState = WindowState.Minimized; };
            m_view.Maximize_Clicked += delegate { WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized; };
            Content = m_view;

            m_view.Initialize(null, null);
            AddPages();
            m_view.SeedList = new List<Seed> { m_seed };

            PlugInDevice();
            // The view saves the open profile when the editor is closing.
            Closing += delegate { EventsInstance.Events.EditorClosing.Broadcast(EventArgs.Empty); };
            Closed += delegate { m_view.Uninitialize(); };
        }

        private void AddPages()
        {
            AddProgrammingPage(m_view);
            AddProfileExplorerPage(m_view);
            AddDevicePage(m_view);
            AddSettingsPage(m_view);
            FillSupportPage(m_view);

            PackageUpdate update = new PackageUpdate();
            AddPage(m_view, "Updates", update);
            update.Initialize();
            string updates = Path.Combine(AppContext.BaseDirectory, "updates.txt");
            update.CheckForUpdatedPackage(updates, Vid, Pid, new Version(1, 0, 0, 0), PackageUpdate.PackageType.Software);
            update.CheckForUpdatedPackage(updates, Vid, Pid, new Version(1, 0, 0, 0), PackageUpdate.PackageType.Driver);
            Closed += delegate { update.Uninitialize(); };

            m_view.AddUIElement(new LanguageSelection { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Bottom });
        }

        /// <summary>Adds a page after the last one, headed by its name.</summary>
        private static void AddPage(Mainstream view, string header, object content)
        {
            TabItem tab = view.AddPage(int.MaxValue);
            tab.Header = header;
            tab.Content = content;
        }

        partial void AddProgrammingPage(Mainstream view);
        partial void AddProfileExplorerPage(Mainstream view);
        partial void AddDevicePage(Mainstream view);
        partial void AddSettingsPage(Mainstream view);

        /// <summary>Connects the simulated mouse (a DPI interface and a HID interface with feature reports) and tells the program.</summary>
        private void PlugInDevice()
        {
            DeviceList.Connect(Guid.Empty, m_seed.LinkName, Vid, Pid, 0);
            DeviceList.Connect(HidDevice.InterfaceGuid, @"\\?\hid#vid_1234&pid_5678#col02", Vid, Pid, 16);
            Seeds.Instance.PluggedInSeed = m_seed;
            EventsInstance.Events.DeviceChanged.Broadcast(new DeviceChangedArgs());
            // The profile rows made before the device was there refresh their Apply and Test.
            EventsInstance.Events.ProfileButtonActivatedChanged.Broadcast(new ProfileButtonActivatedChanged());
        }

        [STAThread]
        public static void Main()
        {
            Application application = new Application();
            application.Run(new HostWindow());
        }
    }
}
