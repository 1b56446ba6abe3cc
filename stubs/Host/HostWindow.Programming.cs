// Stand-in for the host program: places the Programming page, hands it the host's device programming
// view, the profile folder, the default profile and the links file, and does the host's part of the
// profile commands (apply and clear on the device, delete the file) and of device changes.
using System;
using System.IO;
using System.Text;
using System.Windows.Controls;
using SaiNode.Schema.SD;
using Zalvazo.Branding.Mainstream;
using Zalvazo.DeviceSeeds;
using Zalvazo.Devices;
using Zalvazo.ProfileEditorControl;
using Zalvazo.ProfileEvents;

namespace Host
{
    public partial class HostWindow
    {
        /// <summary>Where the host keeps its profiles and the profile links file.</summary>
        private static readonly string ProfileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Host", "Profiles");
        private static readonly string ProfileLinksFile = Path.Combine(ProfileFolder, "ProfileLinks.ini");

        partial void AddProgrammingPage(Mainstream view)
        {
            Programming programming = new Programming();
            AddPage(view, "Programming", programming);

            // The host's device programming view: a command receiver for each programmable control.
            CommandSection section = new CommandSection();
            StackPanel controls = new StackPanel();
            foreach (string control in new[] { "Left button", "Right button", "Wheel button", "Side button" })
                controls.Children.Add(new CommandReceiver(section) { Content = control });
            view.SetupCommandSection(section);
            programming.DeviceProgrammingSection = controls;

            Directory.CreateDirectory(ProfileFolder);
            programming.ProfileLinksFilename = ProfileLinksFile;
            programming.SetTheProfileRootDirectory(ProfileFolder);
            programming.DefaultProfile = DefaultProfileData();

            Seeds.Instance.ShowSeedList = true;
            HandleProfileCommands();
            EventsInstance.Events.DeviceChanged.Register(delegate { programming.Device = OpenTorontoDevice(); });

            programming.Initialize();
            Closed += delegate { programming.Uninitialize(); };
        }

        /// <summary>An empty profile as UTF-16 text with its byte order mark, as the host ships it.</summary>
        private static byte[] DefaultProfileData()
        {
            Profile profile = new Profile { Name = "Default" };
            byte[] text = Encoding.Unicode.GetBytes(profile.ToXml().ToString());
            byte[] data = new byte[text.Length + 2];
            Encoding.Unicode.GetPreamble().CopyTo(data, 0);
            text.CopyTo(data, 2);
            return data;
        }

        private static TorontoDevice OpenTorontoDevice()
        {
            return Seeds.Instance.CurSeedPluggedIn ? new TorontoDevice(Seeds.Instance.PluggedInSeed.LinkName) : null;
        }

        /// <summary>Registered before the pages register theirs, so the pages see the result.</summary>
        private static void HandleProfileCommands()
        {
            EventsInstance.Events.Command_ActivateProfile.Register(delegate
            {
                TorontoDevice device = OpenTorontoDevice();
                if (device != null)
                    device.Profile = ProfileDoc.Instance.Profile.Doc.Title.Path;
            });
            EventsInstance.Events.Command_ClearProfile.Register(delegate
            {
                TorontoDevice device = OpenTorontoDevice();
                if (device != null)
                    device.Profile = string.Empty;
            });
            EventsInstance.Events.Command_DeleteProfile.Register(args =>
            {
                if (string.Equals(ProfileDoc.Instance.Profile.Doc.Title.Path, args.Filename, StringComparison.OrdinalIgnoreCase))
                    ProfileDoc.Instance.Profile.Doc.Title.Path = null;
                File.Delete(args.Filename);
            });
        }
    }
}
