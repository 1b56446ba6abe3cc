/*
 * Lists the profile files of a working directory as items in w_profileStack and the subdirectories
 * and directory shortcuts as items in w_directoryStack, and tracks which item is loaded and which
 * is active on the device. Start begins a one-second timer and writes the default profile file. On
 * the UI thread each tick runs Rescan, which rebuilds the lists incrementally only when the
 * directory's write time changed or the loaded item's file has gone. Clicking a directory pushes
 * the current one onto a history stack and rebuilds fully, and the back button pops it. The
 * current link collection is handed to every item added, and Initialize and Uninitialize pair the
 * registrations on the shared event hub.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Pr0fileEditorForms;
using Zalvazo.DirectOutput;
using Zalvazo.Branding.Mainstream.Profiles;
using Zalvazo.CustomArgs;
using Zalvazo.File;
using Zalvazo.Interfaces;
using Zalvazo.ProfileEditorControl;
using Zalvazo.ProfileLinking;
using Clipboard = System.Windows.Clipboard;
using Zalvazo.ProfileEvents;

namespace Zalvazo.Branding.Mainstream
{
	/// <summary>
	/// Interaction logic for ProfileExplorer.xaml
	/// </summary>
	public partial class ProfileExplorer : UserControl
	{
		#region Constants

		/// <summary>
		/// Interval in milliseconds of the timer that drives Rescan.
		/// </summary>
		private const int PROFILE_SCAN_TICK = 1000;
		private const string DefaultProfileFile = "Default";

		#endregion

		#region IStatics

		/// <summary>
		/// Backing field of LoadedProfileItem, the item currently marked IsSelected.
		/// </summary>
		private Profiles.ProfileItem m_selectedProfileItem;
		private string m_profileRootDirectory;

		#endregion

		/// <summary>
		/// Held by UpdateProfileList for the whole of a list update.
		/// </summary>
		private object m_profileListLock = new object();

		/// <summary>
		/// Loaded from ProfileLinksFilename and shared by reference with each profile item; null
		/// when no filename is set.
		/// </summary>
		private ProfileLinkCollection m_profileLinkCollection;
		private string m_profileLinksFilename;
		/// <summary>
		/// Directory write time seen by the last update that ran; an equal time on the next tick
		/// skips the update.
		/// </summary>
		private DateTime m_lastProfileDirectoryUpdate;
		/// <summary>
		/// Directories left through Event_Directory_Click; UpdateDirectoryList shows the back
		/// button only while this holds entries.
		/// </summary>
		private Stack<string> m_history;
		/// <summary>
		/// The item whose file matches the device's current profile, marked IsProfiled; null when
		/// none is known.
		/// </summary>
		private Profiles.ProfileItem m_profiledProfileItem = null;

		/// <summary>
		/// Not started here: Start enables it, and the ProfileRootDirectory setter restores
		/// whatever running state it had.
		/// </summary>
		private readonly System.Timers.Timer m_profileScanTimer = new System.Timers.Timer(PROFILE_SCAN_TICK);

		#region Constructor

		public ProfileExplorer()
		{
			this.InitializeComponent();
			m_history = new Stack<string>();
			Mediator = new ClassicProfile();
			// Runs after InitializeComponent because the setter clears w_profileStack; the timer
			// is still stopped, so it stays stopped until Start.
			ProfileRootDirectory = Directory.GetCurrentDirectory();
			
			// Keeps raising Elapsed every interval until Stop.
			m_profileScanTimer.AutoReset = true;
			m_profileScanTimer.Elapsed += Event_ProfileScanTimer_Elapsed;
		}

		#endregion

		#region Events

		#region Event_Directory_Click

		private void Event_Directory_Click(object sender, RoutedEventArgs e)
		{
			DirectoryItem directory = sender as DirectoryItem;
			// The current directory is saved before moving so the back button can return to it.
			m_history.Push(this.ProfileWorkingDirectory);
			this.ProfileWorkingDirectory = directory.ResolvedPath;

			// A full rebuild, since none of the old items belong to the new directory.
			this.UpdateProfileList(true);
			this.UpdateDirectoryList();
		}

		#endregion

		#region Event_UpOneDirectory_Click

		private void Event_UpOneDirectory_Click(object sender, RoutedEventArgs e)
		{
			// Stack.Pop throws on an empty history; UpdateDirectoryList collapses the back button
			// whenever the history is empty.
			this.ProfileWorkingDirectory = m_history.Pop();

			this.UpdateProfileList(true);
			this.UpdateDirectoryList();
		}

		#endregion

		#region Event_ProfileScanTimer_Elapsed

		private void Event_ProfileScanTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Elapsed is raised on a thread-pool thread, and Invoke runs Rescan synchronously on
			// the UI thread that owns the item controls.
			this.Dispatcher.Invoke(new Action(() =>
			{
				Rescan();
			}));
		}

		#endregion

		#region Event_NewProfileData

		private void Event_NewProfileData(NewProfileDataArgs args)
		{
			// Selects the first item whose file matches the document's path, ignoring case; if
			// none matches, the earlier selection stays.
			foreach(Profiles.ProfileItem pi in w_profileStack.Children)
			{
				if(String.Compare(pi.Filename, this.LoadedProfileFileName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					this.LoadedProfileItem = pi;
					break;
				}
			}
		}

		#endregion

		#region Event_LanguageChanged

		private void Event_LanguageChanged(NoArgs args)
		{
			this.ApplyLocalizationStrings();
		}

		#endregion

		#region Event_ProfileDeleted

		private void Event_ProfileDeleted(DeleteProfileEventArgs args)
		{
			// Drops the deleted file's link entry; does nothing when no link collection is loaded.
			m_profileLinkCollection?.Remove(args.Filename);
		}

		#endregion

		#region Event_ActivateProfile

		private void Event_ActivateProfile(NoArgs args)
		{
			this.UpdateProfiledProfileItem();
		}

		#endregion

		#region Event_ClearProfile

		private void Event_ClearProfile(NoArgs args)
		{
			this.UpdateProfiledProfileItem();
		}

		#endregion

		#region Event_DragEnter

		private void Event_DragEnter(object sender, DragEventArgs e)
		{
			// Only file drops are accepted; the effect tells the drag source whether dropping is
			// allowed.
			if(e.Data.GetDataPresent(DataFormats.FileDrop, false))
				e.Effects = DragDropEffects.All;
			else
				e.Effects = DragDropEffects.None;
		}

		#endregion

		#region Event_Drop

		private void Event_Drop(object sender, DragEventArgs e)
		{
			// Each dropped path that is an existing directory gets a shortcut in the working
			// directory; dropped plain files are ignored.
			string[] droppedFiles = (string[])e.Data.GetData(DataFormats.FileDrop, false);

			ShortcutInformation shortcutItem = new ShortcutInformation();

			foreach(string itemName in droppedFiles)
			{
				if(Directory.Exists(itemName) == true)
				{
					shortcutItem.SetupDirectoryInfo(itemName, this.ProfileWorkingDirectory);
					shortcutItem.CreateShortcut();
				}
			}
		}

		#endregion

		#endregion

		#region IProperties

		/// <summary>
		/// Created by CheckForDefaultProfile during Start; null before then.
		/// </summary>
		public Profiles.ProfileItem DefaultProfile
		{
			get; private set;
		}

		public string DefaultProfileFilename
		{
			get
			{
				// With root C:\Profiles this gives C:\Profiles\Default. followed by the profile
				// extension.
				return $"{this.ProfileRootDirectory}\\{ProfileExplorer.DefaultProfileFile}.{Folders.Pr0fileExtension}";
			}
		}

		/// <summary>
		/// Start decodes this as UTF-16 from the third byte on, so it must be set and hold at least
		/// two bytes before Start.
		/// </summary>
		public byte[] DefaultProfileData
		{
			get;
			set;
		}

		/// <summary>
		/// Template cloned for each new ProfileItem.
		/// </summary>
		public ClassicProfile Mediator
		{
			get;
			set;
		}

		public string ProfileWorkingDirectory
		{
			get;
			private set;
		}

        /// <summary>
        /// A null or empty name clears the collection; any other name loads a new one, which is
        /// then pushed to every item already in the stack.
        /// </summary>
        public string ProfileLinksFilename
        {
            set
            {
                m_profileLinksFilename = value;
                if(String.IsNullOrEmpty(m_profileLinksFilename))
                {
                    m_profileLinkCollection = null;
                }
                else
                {
                    m_profileLinkCollection = new ProfileLinkCollection();
                    m_profileLinkCollection.Load(m_profileLinksFilename);
                }

               foreach(UIElement ui in  w_profileStack.Children)
                {
                    if(ui is Profiles.ProfileItem)
                    {
                        Profiles.ProfileItem profileItem = ui as Profiles.ProfileItem;
                        profileItem.LinkCollection = m_profileLinkCollection;
                    }
                }
            }
        }

		/// <summary>
		/// Clearing IsSelected on the old item before setting it on the new one keeps at most one
		/// item selected through this property; setting null only deselects.
		/// </summary>
		public Profiles.ProfileItem LoadedProfileItem
		{
			get
			{
				return m_selectedProfileItem;
			}
			private set
			{
				if(m_selectedProfileItem != null)
				{
					m_selectedProfileItem.IsSelected = false;
				}

				m_selectedProfileItem = value;

				if(m_selectedProfileItem != null)
				{
					m_selectedProfileItem.IsSelected = true;
				}
            }
        }

		public Devices.TorontoDevice Device
		{
			get;
			set;
		}

		public string ProfileRootDirectory
		{
			get
			{
				return m_profileRootDirectory;
			}
			set
			{
				// The timer is stopped while the stack is cleared and both directories change, so
				// no tick runs against a half-changed state.
				bool wasRunning = m_profileScanTimer.Enabled;

                m_profileScanTimer.Stop();

                w_profileStack.Children.Clear();

				m_profileRootDirectory = value;
				this.ProfileWorkingDirectory = value;

				if(String.IsNullOrEmpty(m_profileRootDirectory) == true)
				{
					return;
				}

				// Restores the earlier state; after an empty value the method has already
				// returned, leaving the timer stopped.
				m_profileScanTimer.Enabled = wasRunning;
            }
		}

		private string LoadedProfileFileName
		{
			get
			{
				// Path of the document held by the shared ProfileDoc instance, used to find the
				// item that matches what is loaded.
				return ProfileDoc.Instance.Profile.Doc.Title.Path;
			}
		}

		private string LoadedProfileName
		{
			get
			{
				return Path.GetFileNameWithoutExtension(this.LoadedProfileFileName);
			}
		}

		#endregion

		#region IOverrides

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The first full build of the list, once the named template parts exist.
			this.UpdateProfileList(true);

			this.ApplyLocalizationStrings();
		}

		#endregion

		#region Methods

		public void Initialize()
		{
            // Each Register here is matched by an Unregister in Uninitialize; without that the hub
            // keeps calling into this control.
            ProfileEvents.EventsInstance.Events.NewProfileData.Register(Event_NewProfileData);
			ProfileEvents.EventsInstance.Events.LanguageChanged.Register(Event_LanguageChanged);
			ProfileEvents.EventsInstance.Events.Command_DeleteProfile.Register(Event_ProfileDeleted);
			ProfileEvents.EventsInstance.Events.Command_ActivateProfile.Register(Event_ActivateProfile);
			ProfileEvents.EventsInstance.Events.Command_ClearProfile.Register(Event_ClearProfile);
		}

		public void Uninitialize()
		{
			ProfileEvents.EventsInstance.Events.NewProfileData.Unregister(Event_NewProfileData);
			ProfileEvents.EventsInstance.Events.LanguageChanged.Unregister(Event_LanguageChanged);
			ProfileEvents.EventsInstance.Events.Command_DeleteProfile.Unregister(Event_ProfileDeleted);
			ProfileEvents.EventsInstance.Events.Command_ActivateProfile.Unregister(Event_ActivateProfile);
			ProfileEvents.EventsInstance.Events.Command_ClearProfile.Unregister(Event_ClearProfile);
		}

		public void Start()
		{
			// The ticks run their rescans on the UI thread, so the default profile set up on the
			// next line is in place before the first rescan.
			this.m_profileScanTimer.Start();

			// Skips the first two bytes: a 10-byte array decodes from 8 bytes into 4 characters.
			this.CheckForDefaultProfile(System.Text.Encoding.Unicode.GetString(this.DefaultProfileData, 2, this.DefaultProfileData.Length - 2));
		}

		public void Stop()
		{
			this.m_profileScanTimer.Stop();
		}

		public void Rescan()
		{
			// The list is updated first so the profiled marker is looked for among the current
			// items.
			CheckProfileDirectoryForChanges();
			this.UpdateProfiledProfileItem();
		}

		#region ApplyLocalizationStrings

		private void ApplyLocalizationStrings()
		{
			// DefaultProfile stays null until Start has run.
			if(this.DefaultProfile != null)
			{
				this.DefaultProfile.ProfileName = Localize.GalraZoDefault;
			}


			w_upOneDirectory.DisplayName = Localize.Back;
		}

		#endregion

		#region Profile Stuff

		#region UpdateProfileList

		/// <summary>
		/// A full rebuild (true) disposes every item but the loaded and default ones, clears the
		/// stack and adds an item per file. An incremental update (false) pairs items with files:
		/// paired items stay, unpaired items are removed, deleted and disposed, and unpaired files
		/// become new items. Example: stack A, B and files B, C leave B, remove A and add C.
		/// </summary>
		private void UpdateProfileList(bool rebuildList)
		{
			lock(m_profileListLock)
			{
				// GetFiles returns full paths, and these are compared with each item's Filename.
				List<string> profileList = new List<string>(Directory.GetFiles(this.ProfileWorkingDirectory, $"*.{Folders.Pr0fileExtension}"));

				if(rebuildList == true)
				{
					// The loaded item and the default item are kept alive because they are re-added
					// below when their files are still present.
					foreach(Profiles.ProfileItem pi in w_profileStack.Children)
					{
						if(this.LoadedProfileItem != pi && this.DefaultProfile != pi)
						{
							pi.Dispose();
						}
					}

					w_profileStack.Children.Clear();
				}
				else
				{
					// strip out duplicates
					List<Profiles.ProfileItem> profileItemList = new List<Profiles.ProfileItem>();
					foreach(Profiles.ProfileItem pi in w_profileStack.Children)
					{
						profileItemList.Add(pi);
					}

					foreach(Profiles.ProfileItem pi in profileItemList.ToArray())
					{
						foreach(string profile in profileList.ToArray())
						{
							// Case-insensitive; the break lets each file pair with only one item.
							if(String.Compare(profile, pi.Filename, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
							{
								profileList.Remove(profile);
								profileItemList.Remove(pi);
								break;
							}
						}
					}
					// strip out missing files
					foreach(Profiles.ProfileItem pi in profileItemList)
					{
						// Cleared first so LoadedProfileItem never refers to an item taken out of
						// the stack.
						if(pi == this.LoadedProfileItem)
						{
							this.LoadedProfileItem = null;
						}

						w_profileStack.Children.Remove(pi);
						pi.Delete();
						pi.Dispose();
					}
				}

				foreach(string profile in profileList)
				{
					// The default profile is inserted at index 0 so it stays at the top of the
					// list. Until Start has made it, its file is left out, and the first rescan
					// after Start adds it.
					if(String.Compare(this.DefaultProfile?.Filename ?? this.DefaultProfileFilename, profile) == 0)
					{
						if(this.DefaultProfile != null)
						{
							this.AddProfileToProfileList(this.DefaultProfile, 0);
						}
					}
					else if(this.LoadedProfileItem != null && String.Compare(this.LoadedProfileItem.Filename, profile) == 0)
					{
						// In a full rebuild the loaded item is reused rather than replaced, and is
						// marked selected again.
						this.AddProfileToProfileList(this.LoadedProfileItem);
						this.LoadedProfileItem.IsSelected = true;
						continue;
					}
					else
					{
						var newProfile = new Profiles.ProfileItem(this.Mediator.Clone());
						newProfile.Filename = profile;
						this.AddProfileToProfileList(newProfile);
					}
				}

				// Selection follows the document's path with an ordinal, case-sensitive compare,
				// unlike the match in Event_NewProfileData.
				if(!String.IsNullOrEmpty(this.LoadedProfileFileName))
				{
					foreach(Profiles.ProfileItem pi in w_profileStack.Children)
					{
						if(String.CompareOrdinal(pi.Filename, this.LoadedProfileFileName) == 0)
						{
							this.LoadedProfileItem = pi;
							break;
						}
					}
				}

				// With nothing selected the last item is loaded; with three items that is the one
				// at index 2.
				if(w_profileStack.Children.Count > 0 && this.LoadedProfileItem == null)
				{
                    Profiles.ProfileItem pi = w_profileStack.Children[w_profileStack.Children.Count - 1] as Profiles.ProfileItem;
                    pi.Load();
				}
			}
		}

		#endregion

		#region UpdateDirectoryList

		/// <summary>
		/// Lists subdirectories plus .lnk files whose target is an existing directory and pairs
		/// them case-insensitively with the existing DirectoryItems. Unpaired items are removed and
		/// unpaired paths are appended.
		/// </summary>
		private void UpdateDirectoryList()
		{
			if(m_history.Count == 0)
			{
				w_upOneDirectory.Visibility = System.Windows.Visibility.Collapsed;
			}
			else
			{
				w_upOneDirectory.Visibility = System.Windows.Visibility.Visible;
			}

			List<string> directoryList = new List<string>(Directory.GetDirectories(this.ProfileWorkingDirectory));

			List<string> filesInDirectory = new List<string>(Directory.GetFiles(this.ProfileWorkingDirectory, "*.lnk"));

			foreach(string file in filesInDirectory)
			{
				ShortcutInformation info = Shortcut.GetShortcutInformation(file);
				if(info != null && Directory.Exists(info.TargetPath) == true)
				{
					directoryList.Add(file);
				}
			}

			// Sorting only sets the order in which new items are appended; items already shown
			// keep their places.
			directoryList.Sort();

			List<DirectoryItem> controlList = new List<DirectoryItem>();
			foreach(DirectoryItem di in w_directoryStack.Children)
			{
				controlList.Add(di);
			}

			foreach(DirectoryItem di in controlList.ToArray())
			{
				foreach(string dir in directoryList.ToArray())
				{
					if(String.Compare(di.Path, dir, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						controlList.Remove(di);
						directoryList.Remove(dir);
						break;
					}
				}
			}

			// remove old directories
			foreach(DirectoryItem di in controlList)
			{
				// Detached so a removed item no longer navigates when clicked.
				di.Click -= Event_Directory_Click;
				w_directoryStack.Children.Remove(di);
			}

			// add new directories
			foreach(string directory in directoryList)
			{
				DirectoryItem di = new DirectoryItem(directory);
				di.Click += Event_Directory_Click;
				w_directoryStack.Children.Add(di);
			}
		}

		#endregion

		#region AddProfileToProfileList

		private void AddProfileToProfileList(Profiles.ProfileItem profileItem)
		{
			this.AddProfileToProfileList(profileItem, -1);
		}

		/// <summary>
		/// A negative index appends and any other index inserts at that position; the current link
		/// collection is set in both cases.
		/// </summary>
		private void AddProfileToProfileList(Profiles.ProfileItem profileItem, int index)
		{
			if(index < 0)
			{
				w_profileStack.Children.Add(profileItem);
			}
			else
			{
				w_profileStack.Children.Insert(index, profileItem);
			}

            profileItem.LinkCollection = m_profileLinkCollection;
        }

		#endregion

		#region CheckProfileDirectoryForChanges

		private void CheckProfileDirectoryForChanges()
		{
			if(Directory.Exists(this.ProfileWorkingDirectory) == false)
			{
				return;
			}

			// The directory's write time acts as a cheap change marker, so the files need not be
			// listed on every tick.
			DateTime writeTime = Directory.GetLastWriteTime(this.ProfileWorkingDirectory);

			if(this.LoadedProfileItem != null && System.IO.File.Exists(this.LoadedProfileItem.Filename) == false)
			{
				// Taken out of the list first, so UpdateProfileList does not delete and dispose it
				// a second time.
				w_profileStack.Children.Remove(this.LoadedProfileItem);
				this.LoadedProfileItem.Delete();
				this.LoadedProfileItem.Dispose();
				this.LoadedProfileItem = null;
			}
			else
			{
				// The field starts at DateTime's default value, so the first tick that finds the
				// directory runs an update.
				if(m_lastProfileDirectoryUpdate == writeTime)
				{
					return;
				}
			}

			m_lastProfileDirectoryUpdate = writeTime;

			UpdateProfileList(false);
			UpdateDirectoryList();
		}

		#endregion

		#region UpdateProfiledProfileItem

		/// <summary>
		/// Does nothing without a Device. An empty device profile unmarks the previous item;
		/// otherwise each item whose file matches it, ignoring case, is marked and every other item
		/// is unmarked, so no item stays marked if none matches.
		/// </summary>
		private void UpdateProfiledProfileItem()
		{
			if(this.Device == null)
				return;

			// Trim assumes Device.Profile is not null.
			string profiledFileName = this.Device.Profile.Trim();

			if(String.IsNullOrEmpty(profiledFileName) == true && m_profiledProfileItem != null)
			{
				m_profiledProfileItem.IsProfiled = false;
				m_profiledProfileItem = null;
			}
			else if(String.IsNullOrEmpty(profiledFileName) == false)
			{
				foreach(UIElement ui in w_profileStack.Children)
				{
					if(ui is Profiles.ProfileItem)
					{
						Profiles.ProfileItem pi = ui as Profiles.ProfileItem;
						if(String.Compare(pi.Filename, profiledFileName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
						{
							if(m_profiledProfileItem != null)
							{
								m_profiledProfileItem.IsProfiled = false;
							}

							m_profiledProfileItem = pi;
							m_profiledProfileItem.IsProfiled = true;
						}
						else
						{
							pi.IsProfiled = false;
						}
					}
				}
			}
		}

		#endregion

		#region CheckForDefaultProfile

		/// <summary>
		/// Skips when there is no root or no text. Writes the text as UTF-16 when the default file
		/// is missing, and rewrites it when the shared document cannot open it. Then it creates
		/// DefaultProfile once and refreshes its filename and reset text on every call.
		/// </summary>
		private void CheckForDefaultProfile(string defaultProfile)
		{
			if(String.IsNullOrEmpty(this.ProfileRootDirectory) == true)
			{
				return;
			}

			if(defaultProfile == null)
			{
				return;
			}

			string filename = this.DefaultProfileFilename;

			if(System.IO.File.Exists(filename) == false)
			{
				// Uses the same UTF-16 encoding that Start decodes DefaultProfileData with.
				StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.Unicode);
				sw.Write(defaultProfile);
				sw.Flush();
				sw.Close();
			}
			else
			{
				if(ProfileDoc.Instance.Profile.Doc.File.Open(filename) == false)
				{
					System.IO.File.Delete(filename);
					StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.Unicode);
					sw.Write(defaultProfile);
					sw.Flush();
					sw.Close();
				}
			}

			if(this.DefaultProfile == null)
			{
				// Made only on the first call; later calls reuse the same item.
				this.DefaultProfile = new Profiles.ProfileItem(this.Mediator.Clone());
			}

			this.DefaultProfile.Filename = filename;
			this.DefaultProfile.ResetProfile = defaultProfile;
		}

		#endregion

		#endregion

		#endregion
	}
}
