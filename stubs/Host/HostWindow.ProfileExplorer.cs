// Stand-in for the host program: places the ProfileExplorer pane on a page of its own, with its own
// profile folder and links file, and sets it going. Its rows are remote profiles whose Apply the host
// takes over (it loads the profile and writes it to the device itself) and whose own Reset runs.
using System;
using System.IO;
using Zalvazo.Branding.Mainstream;
using Zalvazo.Branding.Mainstream.Profiles;
using Zalvazo.Devices;
using Zalvazo.ProfileEditorControl;
using Zalvazo.ProfileEvents;

namespace Host
{
    public partial class HostWindow
    {
        private static readonly string ExplorerFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Host", "Explorer");

        partial void AddProfileExplorerPage(Mainstream view)
        {
            ProfileExplorer explorer = new ProfileExplorer();
            AddPage(view, "Profiles", explorer);

            Directory.CreateDirectory(ExplorerFolder);
            explorer.ProfileRootDirectory = ExplorerFolder;
            explorer.DefaultProfileData = DefaultProfileData();
            explorer.ProfileLinksFilename = Path.Combine(ExplorerFolder, "ProfileLinks.ini");
            explorer.Device = OpenTorontoDevice();
            RemoteProfile mediator = new RemoteProfile();
            mediator.ApplyProfile += (sender, args) =>
            {
                TorontoDevice device = OpenTorontoDevice();
                if (device == null)
                    return;
                // Only a row whose file opened is written; a failed open leaves the previous document.
                bool opened = false;
                EventHandler onNewDoc = delegate { opened = true; };
                ProfileDoc.Instance.Profile.NewDoc += onNewDoc;
                ((RemoteProfile)sender).Load();
                ProfileDoc.Instance.Profile.NewDoc -= onNewDoc;
                if (opened)
                    device.Profile = ProfileDoc.Instance.Profile.Doc.Title.Path;
                args.Handled = true;
            };
            explorer.Mediator = mediator;
            EventsInstance.Events.DeviceChanged.Register(delegate { explorer.Device = OpenTorontoDevice(); });

            explorer.Initialize();
            explorer.Start();
            Closed += delegate
            {
                explorer.Stop();
                explorer.Uninitialize();
            };
        }
    }
}
