// Stand-in for the host program: places the ProfileExplorer pane on a page of its own, with its own
// profile folder and links file, and sets it going.
using System;
using System.IO;
using Zalvazo.Branding.Mainstream;
using Zalvazo.ProfileEvents;

namespace Host
{
    public partial class HostWindow
    {
        private static readonly string ExplorerFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Host", "Explorer");

        partial void AddProfileExplorerPage(Mainstream view)
        {
            ProfileExplorer explorer = new ProfileExplorer();
            view.AddPage(int.MaxValue).Content = explorer;

            Directory.CreateDirectory(ExplorerFolder);
            explorer.ProfileRootDirectory = ExplorerFolder;
            explorer.DefaultProfileData = DefaultProfileData();
            explorer.ProfileLinksFilename = Path.Combine(ExplorerFolder, "ProfileLinks.ini");
            explorer.Device = OpenTorontoDevice();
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
