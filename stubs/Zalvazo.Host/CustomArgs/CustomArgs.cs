// Stand-in for the host's event argument library (Zalvazo.CustomArgs), written from this project's callers.
using System;
using System.Windows.Media;

namespace Zalvazo.CustomArgs
{
    public class NoArgs : EventArgs
    {
    }

    /// <summary>A device arrived or left; the current state is in Seeds.Instance.</summary>
    public class DeviceChangedArgs : EventArgs
    {
    }

    /// <summary>A drag of a command icon started (Running) or stopped.</summary>
    public class DragDropEventArgs : EventArgs
    {
        public DragDropEventArgs(bool running, ImageSource image)
        {
            Running = running;
            Image = image;
        }

        public bool Running { get; private set; }
        public ImageSource Image { get; private set; }
    }

    public partial class NewProfileDataArgs : EventArgs
    {
    }

    /// <summary>A node of the profile changed; Data is that node.</summary>
    public class ControlDataChangeArgs : EventArgs
    {
        public ControlDataChangeArgs(object data)
        {
            Data = data;
        }

        public object Data { get; private set; }
    }

    public class ProfileButtonActivatedChanged : EventArgs
    {
    }

    public class DeleteProfileEventArgs : EventArgs
    {
        public DeleteProfileEventArgs(string filename)
        {
            Filename = filename;
        }

        public string Filename { get; private set; }
    }

    public class StartupProfileChangedEventArgs : EventArgs
    {
        public StartupProfileChangedEventArgs(Guid alias, string profile)
        {
            Alias = alias;
            Profile = profile;
        }

        public Guid Alias { get; private set; }
        public string Profile { get; private set; }
    }

    public class ProfileRenamedEventArgs : EventArgs
    {
        public ProfileRenamedEventArgs(string oldFilename, string newFilename, string oldName, string newName)
        {
            OldFilename = oldFilename;
            NewFilename = newFilename;
            OldName = oldName;
            NewName = newName;
        }

        public string OldFilename { get; private set; }
        public string NewFilename { get; private set; }
        public string OldName { get; private set; }
        public string NewName { get; private set; }
    }
}
