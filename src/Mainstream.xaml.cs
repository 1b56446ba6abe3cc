/*
 * Declares UpdateInformationEventArgs, event data pairing a Vid and Pid with a package type and a
 * flag for whether an update is available.
 */
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows;
using System;

using Zalvazo.Helpers;
using Zalvazo.CustomArgs;
using Zalvazo.ProfileEditorControl;
using Zalvazo.WindowsHook;
using Zalvazo.Interfaces; 
using Zalvazo.DeviceSeeds;
using Zalvazo.ProfileControl;
using Zalvazo.AutoUpdate;
using Zalvazo.Branding.Mainstream.Properties;
using SaiNode.Schema.SD;

namespace Zalvazo.Branding.Mainstream
{
    #region Support Structs, Event Delegates

public class UpdateInformationEventArgs : EventArgs
    {
        /// <summary>
        /// All four values are set only here; the setters are private, so handlers can read them
        /// but not change them.
        /// </summary>
        public UpdateInformationEventArgs(uint vid, uint pid, PackageUpdate.PackageType packageType, bool updateAvaiable)
        {
            Vid = vid;
            Pid = pid;
            PackageType = packageType;
            UpdateAvaiable = updateAvaiable;
        }

        public uint Vid { get; private set; }
        public uint Pid { get; private set; }
        public PackageUpdate.PackageType PackageType { get; private set; }
        public bool UpdateAvaiable { get; private set; }
    }
    #endregion
}
