/*
 * Hosts a profile browser and a command palette for a device-programming screen. A repeating timer
 * compares the working folder's last-write time with the last value seen; when it changes, the
 * stack of ProfileItem controls and the subfolder buttons are resynchronized with the disk, and
 * the item whose file is the device's active profile is marked. The constructor builds the command
 * tabs: localized default groups inserted at the front, a favorites group read from and written
 * back to an XML file, one group per other XML file in the commands folder, and a custom tab
 * showing the loaded profile's non-default commands. Profile events registered in Initialize keep
 * the custom tab, favorites and localized names in step with the loaded profile, and Uninitialize
 * undoes that registration and saves favorites. A command editor overlay creates or edits profile
 * commands, and a hover marker deletes favorites and unassigned custom commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Windows.Data;


using Zalvazo.CustomArgs;
using Zalvazo.DeviceSeeds;
using Zalvazo.Devices;
using Zalvazo.EasterEggs;
using Zalvazo.GroupedCommands;
using Zalvazo.Helpers;
using Zalvazo.Interfaces;
using Zalvazo.Localization;
using Zalvazo.ProfileControl;
using Zalvazo.ProfileEditorControl;
using Zalvazo.ProfileLinking;
using Zalvazo.Symbols;

using SaiNode;
using SaiNode.Schema;
using SaiNode.Operations;

using Microsoft.Win32;

using Pr0fileEditorForms;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// Interaction logic for Programming.xaml
    /// </summary>
    public partial class Programming : System.Windows.Controls.UserControl, IShowSeedList
    {
        #region Member Variables

        // Timer question:				How many ms do I need?
        // Timer answer:				200 ms for 5 profiles at a time
        //                              1,000 ms for more
        private const int PROFILE_SCAN_TICK = 1000;	// 1 second

        /// <summary>
        /// Stack position of the selected item, recorded whenever a non-null item is selected.
        /// UpdateProfileList uses it to pick a neighbour when the selected file disappears.
        /// </summary>
        private int m_selectedProfileIndex = 0;

        /// <summary>
        /// The control owns the device: assigning a new one through Device closes and disposes the
        /// previous instance.
        /// </summary>
        private TorontoDevice m_device = null;
        private ProfileItem m_selectedProfileItem = null;

        /// <summary>
        /// When true, favorites count as default commands. They are then kept out of the custom
        /// tab, unused ones can be dropped from the profile by
        /// RemoveAnyUnassignedDefaultCommandsFromTheCommandList, and adding a command to favorites
        /// removes it from the custom tab.
        /// </summary>
        private bool m_isFavoritesDefault = false;

        /// <summary>
        /// Top of the browsable tree; the up-one button is hidden while the working directory
        /// equals it.
        /// </summary>
        private string m_profileRootDirectory = null;
        /// <summary>
        /// Folder currently listed. It starts at the root and moves with the folder and up-one
        /// buttons; new blank profiles and imports are written here.
        /// </summary>
        private string m_profileWorkingDirectory = null;

        /// <summary>
        /// Tabs created from the localized default groups, remembered so a language change can
        /// remove exactly those tabs and rebuild them.
        /// </summary>
        private List<TabItemWithLocalization> m_defaultCommandTabs = new List<TabItemWithLocalization>();

        /// <summary>
        /// One item reused for the default profile file. CheckForDefaultProfile takes it out of the
        /// stack, UpdateProfileList puts it back at the top, and it is not disposed when its file
        /// drops out of a scan.
        /// </summary>
        private ProfileItem m_defaultProfileItem = new ProfileItem();
        /// <summary>
        /// Item currently flagged IsProfiled because its filename matches the device's active
        /// profile; null when none is flagged.
        /// </summary>
        private ProfileItem m_profiledProfileItem = null;

        /// <summary>
        /// Content of the custom tab, created in AddCustomCommandsTab; its IsEnabled follows
        /// whether a profile is selected.
        /// </summary>
        private CustomCommadList m_customCommandList = null;

        /// <summary>
        /// Favorites group; SaveFavorites writes its viewers back to FavoritesFullFilename.
        /// </summary>
        private CommandList m_favorites = null;

        /// <summary>
        /// Menu on viewers of the default and file-based groups; its one item adds the command to
        /// favorites.
        /// </summary>
        private ContextMenu m_commandContextMenu = new ContextMenu();
        private MenuItem m_addToFavorites_command = new MenuItem();

        /// <summary>
        /// Menu on favorites viewers; its one item removes the command from favorites.
        /// </summary>
        private ContextMenu m_favoritesContextMenu = new ContextMenu();
        private MenuItem m_removeFromFavorites = new MenuItem();

        /// <summary>
        /// Menu of the tab strip: an icon-size slider, a separator, then one entry per tab.
        /// </summary>
        private ContextMenu m_commandTabContextMenu = new ContextMenu();

        /// <summary>
        /// Menu on custom-tab viewers; its one item adds the command to favorites.
        /// </summary>
        private ContextMenu m_customContextMenu = new ContextMenu();
        private MenuItem m_addToFavorites_custom = new MenuItem();

        /// <summary>
        /// Styling read from the control's resources in the constructor, before BuildContextMenus
        /// applies it to every menu item it makes.
        /// </summary>
        private Style m_menuItemStyle = null;
        private ControlTemplate m_menuItemTemplate = null;
        private Style m_contextMenuStyle = null;
        private Style m_separatorStyle = null;

        /// <summary>
        /// Folder last-write time seen at the previous scan. A default DateTime matches no real
        /// folder time, so resetting it forces the next scan to rebuild.
        /// </summary>
        private DateTime m_lastProfileDirectoryUpdate = new DateTime();

        /// <summary>
        /// System.Timers raises Elapsed on a thread-pool thread, so the handler hands its work to
        /// m_threadHelper instead of touching controls directly.
        /// </summary>
        private System.Timers.Timer m_profileScanTimer = new System.Timers.Timer(PROFILE_SCAN_TICK);
        private Threading m_threadHelper = new Threading();
        /// <summary>
        /// Held for the whole of UpdateProfileList so resyncs started from different threads do not
        /// interleave.
        /// </summary>
        private Object m_profileListLock = new Object();

        /// <summary>
        /// Hover-delete state: the viewer the marker sits on, the marker itself (ShowDeleteAdorner
        /// keeps at most one), and whether a left press began on the marker, so a release counts as
        /// a click only after a press on it.
        /// </summary>
        private CommandViewer m_commandViewerShowingDeleteMeAdorner = null;
        private Adorner m_deleteMeAdorner = null;
        private bool m_deleteMeAdornerClickStart = false;

        private delegate void DeleteMeDelegate(CommandData data);
        /// <summary>
        /// Action run when the marker is clicked; set to RemoveFromFavorites or RemoveFromCustom
        /// depending on which list the hovered viewer belongs to.
        /// </summary>
        private DeleteMeDelegate m_deleteMeAdorner_Delete;

        /// <summary>
        /// Base name of the default profile file in the root folder; the extension comes from
        /// Folders.Pr0fileExtension.
        /// </summary>
        private static readonly String DefaultProfileFilename = "Default";
        /// <summary>
        /// Group name used when favorites are written, and for the empty favorites group made when
        /// the file is absent or does not hold exactly one group.
        /// </summary>
        private static readonly String FavoritesHeader = "Favorites";
        /// <summary>
        /// Compared case-insensitively with each XML file in the commands folder so favorites are
        /// not loaded a second time as an ordinary group.
        /// </summary>
        private static readonly String FavoritesFullFilename = Folders.GalraZoCommands + "\\Favorites.xml";

        private List<Seed> m_seedList = null;

        /// <summary>
        /// Default profile text from the DefaultProfile setter; while it is null,
        /// CheckForDefaultProfile writes nothing.
        /// </summary>
        private String m_defaultProfile;

        /// <summary>
        /// Set through DeviceProgrammingSection; enabled only while a profile item is selected.
        /// </summary>
        private UIElement m_programmingSection = null;

        /// <summary>
        /// Loaded from m_profileLinksFilename, or null when that name is empty; every ProfileItem
        /// added to the stack receives it.
        /// </summary>
        private ProfileLinkCollection m_profileLinkCollection = null;
        private String m_profileLinksFilename;

        #endregion

        #region Creation/Destruction

        /// <summary>
        /// Builds the tabs and menus but registers no profile events; Initialize has to be called
        /// for that.
        /// </summary>
        public Programming()
        {
            InitializeComponent();

            m_menuItemStyle = (Style)Resources["ContextMenu_Style1_MenuItem"];
            m_menuItemTemplate = (ControlTemplate)Resources["ContextMenu_ControlTemplate1_MenuItem"];
            m_contextMenuStyle = (Style)Resources["ContextMenu_Style1"];
            m_separatorStyle = (Style)Resources["ContextMenu_Style1_Separator"];

            // The tab strip starts empty so the tab positions match the menu positions that
            // AddTabItemToCommandsContextMenu computes.
            w_commandsNavigation.Items.Clear();

            // AutoReset keeps the scan repeating; the timer starts only in
            // SetTheProfileRootDirectory.
            m_profileScanTimer.AutoReset = true;
            m_profileScanTimer.Elapsed += new System.Timers.ElapsedEventHandler(Event_ProfileScanTimer_Elapsed);

            // Order matters: the menus must exist before groups are added, because new groups hand
            // m_commandContextMenu to their viewers and add entries to m_commandTabContextMenu.
            // The grouped commands come before the custom tab because AddGroupedCommands reads
            // every tab's content as a CommandList without a null check.
            BuildContextMenus();
            AddGroupedCommands();
            AddCustomCommandsTab();
        }

        /// <summary>
        /// Persists the current icon size when the control is finalized, as Uninitialize also does.
        /// </summary>
        ~Programming()
        {
            Zalvazo.Branding.Mainstream.Properties.Settings.Default.IconSize = CommandViewer.IconSize;
            Zalvazo.Branding.Mainstream.Properties.Settings.Default.Save();
        }

        #endregion

        #region Public Access

        /// <summary>
        /// Replacing the device closes and disposes the old one first; UpdateDevice then refreshes
        /// the clear button and, if the new device has an active profile, loads it.
        /// </summary>
        public TorontoDevice Device
        {
            get { return m_device; }
            set
            {
                if (m_device != null)
                {
                    m_device.Close();
                    m_device.Dispose();
                }
                m_device = value;
                UpdateDevice();
            }
        }

        /// <summary>
        /// Setting the list rebinds w_deviceList at once.
        /// </summary>
        public List<Seed> SeedList
        {
            get { return m_seedList; }
            set 
            {
                m_seedList = value;
                PopulateProductList();
            }
        }

        /// <summary>
        /// The old item's Selected flag is cleared before the new one is set, so at most one item
        /// shows as selected. A non-null item enables the programming section and custom tab and
        /// records its stack index; null disables both. DeviceProgrammingSection must be set before
        /// any selection, because both branches use m_programmingSection.
        /// </summary>
        public ProfileItem SelectedProfileItem
        {
            get { return m_selectedProfileItem; }
            private set
            {
                if (m_selectedProfileItem != null)
                {
                    m_selectedProfileItem.Selected = false;
                }

                m_selectedProfileItem = value;

                if (m_selectedProfileItem != null)
                {
                    m_selectedProfileItem.Selected = true;
                    m_programmingSection.IsEnabled = true;
                    m_customCommandList.IsEnabled = true;

                    m_selectedProfileIndex = w_profileStack.Children.IndexOf(m_selectedProfileItem);
                }
                else
                {
                    m_programmingSection.IsEnabled = false;
                    m_customCommandList.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Skips the first two bytes and decodes the rest as UTF-16 little-endian, so a 10-byte
        /// array gives 4 characters; fewer than two bytes makes GetString throw.
        /// CheckForDefaultProfile then writes the text out if a root folder is set.
        /// </summary>
        public byte[] DefaultProfile
        {
            set
            {
                m_defaultProfile = Encoding.Unicode.GetString(value, 2, value.Length - 2);
                CheckForDefaultProfile();
            }
        }

        /// <summary>
        /// Adds the element to w_programmingGrid and disables it when nothing is selected yet.
        /// </summary>
        public UIElement DeviceProgrammingSection
        {
            set
            {
                m_programmingSection = value;
                w_programmingGrid.Children.Add(value);
                if (SelectedProfileItem == null)
                {
                    m_programmingSection.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// A null or empty name drops the link collection; otherwise a new collection is loaded
        /// from the file. Items already in the stack get it here, and later items get it in
        /// AddProfileToProfileList.
        /// </summary>
        public String ProfileLinksFilename
        {
            set
            {
                m_profileLinksFilename = value;
                if (String.IsNullOrEmpty(m_profileLinksFilename))
                {
                    m_profileLinkCollection = null;
                }
                else
                {
                    m_profileLinkCollection = new ProfileLinkCollection();
                    m_profileLinkCollection.Load(m_profileLinksFilename);
                }

                ProfileItem profileItem;
                foreach (UIElement element in w_profileStack.Children)
                {
                    if (element is ProfileItem)
                    {
                        profileItem = element as ProfileItem;
                        profileItem.LinkCollection = m_profileLinkCollection;
                    }
                }
            }
        }

        #endregion

        #region Data

        /// <summary>
        /// Event_CreateNewCommand and Event_CustomCommand_Click set its Command before showing it.
        /// </summary>
        public CommandEditor CommandEditor
        {
            get { return w_commandEditor; }
        }

        #endregion


        #region Properties

        /// <summary>
        /// The hidden grid counts as shown when its left margin is exactly 0; CycleHiddenGrid picks
        /// its storyboard from this test.
        /// </summary>
        private bool ShowingHiddenGrid
        {
            get { return (w_hiddenGrid.Margin.Left == 0); }
        }

        private int SelectedProfileIndex
        {
            get { return m_selectedProfileIndex; }
        }

        /// <summary>
        /// Path of the profile loaded into ProfileDoc; UpdateProfileList and Event_NewProfileData
        /// select the item whose filename matches it.
        /// </summary>
        private String LoadedProfile
        {
            get { return ProfileDoc.Instance.Profile.Doc.Title.Path; }
        }

        #endregion

        #region Events

        /// <summary>
        /// After the template is applied, the profile list is scanned and the device state
        /// refreshed. The built-in default profile is loaded when there is no device or the device
        /// reports an empty profile.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            UpdateProfileList(true);
            UpdateDevice();
            if (Device == null)
            {
                m_defaultProfileItem.LoadProfile();
            }
            else
            {
                if (String.IsNullOrEmpty(Device.Profile))
                {
                    m_defaultProfileItem.LoadProfile();
                }
            }
        }

        /// <summary>
        /// Must run after construction: registers the profile event handlers, wires the editor, tab
        /// strip and device list, applies localized text and restores the saved icon size.
        /// </summary>
        public void Initialize()
        {
            // Register Events

            ProfileEvents.EventsInstance.Events.LanguageChanged.Register(Event_LanguageChanged);
            ProfileEvents.EventsInstance.Events.NewProfileData.Register(Event_NewProfileData);
            ProfileEvents.EventsInstance.Events.ControlDataChange.Register(Event_ControlDataChanged);
            ProfileEvents.EventsInstance.Events.Command_DeleteProfile.Register(Event_ProfileDeleted);
            ProfileEvents.EventsInstance.Events.Command_ClearProfile.Register(Event_ClearProfile);
            ProfileEvents.EventsInstance.Events.Command_ActivateProfile.Register(Event_ActivateProfile);

            w_commandEditor.Accepted += new EventHandler(Event_CommandEditor_Accepted);
            w_commandEditor.Canceled += new EventHandler(Event_CommandEditor_Canceled);

            w_commandsNavigation.ContextMenu = m_commandTabContextMenu;
            w_commandsNavigation.MouseRightButtonDown += new MouseButtonEventHandler(Event_CommandsTabItem_MouseRightButtonDown);

            w_deviceList.SelectionChanged += new SelectionChangedEventHandler(Event_ProductList_SelectionChanged);
            // Hidden rather than Collapsed, so the device list keeps its layout space when the
            // seed list is turned off.
            w_deviceList.Visibility = Seeds.Instance.ShowSeedList ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            
            ApplyLocalizationStrings();

            CommandViewer.IconSize = Zalvazo.Branding.Mainstream.Properties.Settings.Default.IconSize;
        }

        /// <summary>
        /// Reverse of Initialize: stops the scan, saves the icon size, unregisters the handlers
        /// Initialize added and writes favorites to disk.
        /// </summary>
        public void Uninitialize()
        {
            m_profileScanTimer.Stop();
            Zalvazo.Branding.Mainstream.Properties.Settings.Default.IconSize = CommandViewer.IconSize;
            Zalvazo.Branding.Mainstream.Properties.Settings.Default.Save();

            // Unregister Events

            ProfileEvents.EventsInstance.Events.LanguageChanged.Unregister(Event_LanguageChanged);
            ProfileEvents.EventsInstance.Events.NewProfileData.Unregister(Event_NewProfileData);
            ProfileEvents.EventsInstance.Events.ControlDataChange.Unregister(Event_ControlDataChanged);
            ProfileEvents.EventsInstance.Events.Command_DeleteProfile.Unregister(Event_ProfileDeleted);
            ProfileEvents.EventsInstance.Events.Command_ClearProfile.Unregister(Event_ClearProfile);
            ProfileEvents.EventsInstance.Events.Command_ActivateProfile.Unregister(Event_ActivateProfile);

            // Removing with a new delegate instance works because delegates that wrap the same
            // method on the same target compare equal.
            w_commandEditor.Accepted -= new EventHandler(Event_CommandEditor_Accepted);
            w_commandEditor.Canceled -= new EventHandler(Event_CommandEditor_Canceled);

            w_commandsNavigation.MouseRightButtonDown -= new MouseButtonEventHandler(Event_CommandsTabItem_MouseRightButtonDown);

            w_deviceList.SelectionChanged -= new SelectionChangedEventHandler(Event_ProductList_SelectionChanged);

            SaveFavorites();
        }

        public void Reset()
        {
            // The rest is called from the "Reset Local Changes" dialog

            if (SelectedProfileItem == null)
            {
                return;
            }

            // Writes the selected item's clean profile; with no selection nothing happens.
            SelectedProfileItem.SaveCleanProfile();
        }

        public void Apply()
        {
            if (SelectedProfileItem == null)
            {
                return;
            }

            // Passes Apply to the selected item; with no selection nothing happens.
            SelectedProfileItem.Apply();
        }

        public void AddNewBlankProfile()
        {
            // Name the profile Untitled.pro, if Untitled.pro exists
            // try Untitled1.pro, Untitled2.pro and etc...

            if (String.IsNullOrEmpty(m_profileWorkingDirectory))
            {
                // Nothing is created until a working folder is set.
                return;
            }

            string profileFilename;

            // Tries names until one is free. A count of 0 gives the bare untitled name, 1 gives
            // the name with 1 appended, and so on; if the first two names exist, the new file gets
            // suffix 2.
            for (uint count = 0; count < uint.MaxValue; count++)
            {
                profileFilename = m_profileWorkingDirectory + "\\" + Localize.Untitled + ((count == 0) ? String.Empty : count.ToString()) + "." + Folders.Pr0fileExtension;

                if (!System.IO.File.Exists(profileFilename))
                {
                    ProfileItem profileItem = new ProfileItem();
                    profileItem.Filename = profileFilename;
                    
                    // The item joins the stack and gets the link collection before
                    // SaveCleanProfile creates its file, so the next scan finds a matching item
                    // and keeps it instead of making a second one.
                    AddProfileToProfileList(profileItem);

                    profileItem.SaveCleanProfile();
                    profileItem.LoadProfile();

                    return;
                }
            }
        }

        /// <summary>
        /// The timer is stopped while the root changes so a scan does not run against the old list.
        /// An empty root leaves the timer stopped and the list empty. The emptied list is filled
        /// again by the next scan, even when the root is the same folder as before.
        /// </summary>
        public void SetTheProfileRootDirectory(String directory)
        {
            m_profileScanTimer.Stop();

            w_profileStack.Children.Clear();
            // A default DateTime matches no real folder time, which is what makes the next tick
            // rebuild the emptied list.
            m_lastProfileDirectoryUpdate = new DateTime();

            m_profileRootDirectory = directory;
            // Navigation restarts at the new root.
            m_profileWorkingDirectory = directory;

            if (String.IsNullOrEmpty(m_profileRootDirectory))
            {
                return;
            }

            // The default profile file is written before the timer starts, so the first scan
            // already lists it.
            CheckForDefaultProfile();

            m_profileScanTimer.Start();
        }

        /// <summary>
        /// The marker goes on the element's adorner layer; without a layer nothing is shown. Its
        /// three mouse handlers give the press-then-release click and the leave behaviour.
        /// </summary>
        public void ShowDeleteAdorner(UIElement element)
        {
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(element);
            if (adornerLayer == null)
            {
                return;
            }

            // A marker still shown from an earlier enter is taken away first, so only one is shown.
            if (m_deleteMeAdorner != null)
            {
                // The earlier marker is removed through its own adorned element, which may differ
                // from element.
                RemoveDeleteAdorner(m_deleteMeAdorner.AdornedElement);
            }

            m_deleteMeAdorner = new DeleteMeAdorner(element);
            m_deleteMeAdorner.MouseLeave += new MouseEventHandler(Event_DeleteMeAdorner_MouseLeave);
            m_deleteMeAdorner.MouseLeftButtonDown += new MouseButtonEventHandler(Event_DeleteMeAdorner_MouseLeftButtonDown);
            m_deleteMeAdorner.MouseLeftButtonUp += new MouseButtonEventHandler(Event_DeleteMeAdorner_MouseLeftButtonUp);

            adornerLayer.Add(m_deleteMeAdorner);

        }
        
        /// <summary>
        /// Removes the marker only if it is among the adorners on the given element, detaching its
        /// handlers and clearing m_deleteMeAdorner; a marker on another element is left alone.
        /// </summary>
        public void RemoveDeleteAdorner(UIElement element)
        {
            if (element == null)
            {
                return;
            }

            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(element);
            if (adornerLayer == null)
            {
                return;
            }

            Adorner[] adorners = adornerLayer.GetAdorners(element);
            if (adorners == null)
            {
                return;
            }

            foreach (Adorner adorner in adornerLayer.GetAdorners(element))
            {
                if (adorner == m_deleteMeAdorner)
                {
                    adornerLayer.Remove(m_deleteMeAdorner);
                    m_deleteMeAdorner.MouseLeave -= new MouseEventHandler(Event_DeleteMeAdorner_MouseLeave);
                    m_deleteMeAdorner.MouseLeftButtonDown -= new MouseButtonEventHandler(Event_DeleteMeAdorner_MouseLeftButtonDown);
                    m_deleteMeAdorner.MouseLeftButtonUp -= new MouseButtonEventHandler(Event_DeleteMeAdorner_MouseLeftButtonUp);
                    m_deleteMeAdorner = null;
                    return;
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Refreshes the localized text of buttons, menus, tabs and profile items, then selects the
        /// first tab. Button captions are upper-cased using the current culture.
        /// </summary>
        private void ApplyLocalizationStrings()
        {
            w_createNewButton.Content = Localize.CreateNew.ToUpper();
            w_clearButton.Content = Localize.Clear.ToUpper();
            w_importButton.Content = Localize.Import.ToUpper();

            m_defaultProfileItem.ProfileName = Localize.GalraZoDefault;

            m_addToFavorites_command.Header = Localize.AddToFavorites;
            m_addToFavorites_custom.Header = Localize.AddToFavorites;
            
            m_removeFromFavorites.Header = Localize.RemoveFromFavorites;

            m_customCommandList.ApplyLocalizationStrings();
            w_commandEditor.ApplyLocalizationStrings();

            w_upOneDirectory.DisplayName = Localize.Back;

            // A tab's strip-menu entry is reached through the tab's Tag, which
            // AddTabItemToCommandsContextMenu set; the entry copies the header after the tab
            // refreshes it.
            foreach (TabItemWithLocalization tabItem in w_commandsNavigation.Items)
            {
                tabItem.ApplyLocalizationStrings();
                MenuItem menuItem = tabItem.Tag as MenuItem;
                if (menuItem != null)
                {
                    menuItem.Header = tabItem.Header;
                }
            }

            foreach (ProfileItem profileItem in w_profileStack.Children)
            {
                profileItem.ApplyLocalizationStrings();
            }

            w_commandsNavigation.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds the three command menus once; ApplyLocalizationStrings refreshes their headers
        /// later. Both add-to-favorites items share Event_AddToFavorites_Click, which reads the
        /// command from the owning menu's Tag.
        /// </summary>
        private void BuildContextMenus()
        {
            // Programming Command Panel Context Menu

            m_commandContextMenu.Items.Clear();

            m_addToFavorites_command.Header = Localize.AddToFavorites;
            m_addToFavorites_command.Click += new RoutedEventHandler(Event_AddToFavorites_Click);
            m_addToFavorites_command.Style = m_menuItemStyle;
            m_addToFavorites_command.Template = m_menuItemTemplate;
            
            m_commandContextMenu.Items.Add(m_addToFavorites_command);
            
            m_commandContextMenu.Style = m_contextMenuStyle;

            // Favorites Tab Context Menu

            m_favoritesContextMenu.Items.Clear();

            m_removeFromFavorites.Header = Localize.RemoveFromFavorites;
            m_removeFromFavorites.Click += new RoutedEventHandler(Event_RemoveFromFavorites_Click);
            m_removeFromFavorites.Style = m_menuItemStyle;
            m_removeFromFavorites.Template = m_menuItemTemplate;
            
            m_favoritesContextMenu.Items.Add(m_removeFromFavorites);
            
            m_favoritesContextMenu.Style = m_contextMenuStyle;

            // Custom Tab Context Menu

            m_customContextMenu.Items.Clear();

            m_addToFavorites_custom.Header = Localize.AddToFavorites;
            m_addToFavorites_custom.Click += new RoutedEventHandler(Event_AddToFavorites_Click);
            m_addToFavorites_custom.Style = m_menuItemStyle;
            m_addToFavorites_custom.Template = m_menuItemTemplate;
            
            m_customContextMenu.Items.Add(m_addToFavorites_custom);
            
            m_customContextMenu.Style = m_contextMenuStyle;

            BuildTabsContextMenu();
        }

        /// <summary>
        /// The strip menu starts with an icon-size slider from 28 to 128 and a separator; tab
        /// entries follow from position 2.
        /// </summary>
        private void BuildTabsContextMenu()
        {
            m_commandTabContextMenu.Items.Clear();

            MenuItem menuItem = new MenuItem();
            Slider slider = new Slider();

            slider.Minimum = 28.0;
            slider.Maximum = 128.0;
            slider.SmallChange = 0.1;
            slider.LargeChange = 6.0;
            slider.Width = 140;
            slider.HorizontalAlignment = HorizontalAlignment.Stretch;
            slider.Orientation = Orientation.Horizontal;
            slider.VerticalAlignment = VerticalAlignment.Center;

            menuItem.Header = slider;
            menuItem.Style = m_menuItemStyle;
            menuItem.Template = m_menuItemTemplate;

            Image image = new Image();
            image.Source = ImageHelpers.ConvertToBitmapSource(Properties.Resources.MagnifyingGlass);

            menuItem.Icon = image;

            // The value is set before ValueChanged is hooked, so loading the saved size does not
            // run the handler.
            slider.Value = Properties.Settings.Default.IconSize;
            slider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(Event_IconSizeSlider_ValueChanged);
            
            m_commandTabContextMenu.Style = m_contextMenuStyle;
            m_commandTabContextMenu.Items.Add(menuItem);
            m_commandTabContextMenu.Items.Add( new Separator{Style = this.m_separatorStyle});
        }

        private void AddTabItemToCommandsContextMenu(TabItemWithLocalization tab)
        {
            AddTabItemToCommandsContextMenu(tab, -1);
        }

        /// <summary>
        /// Links the tab and its menu entry both ways through their Tag properties; the strip-menu
        /// click and the right-click check marks use these links.
        /// </summary>
        private void AddTabItemToCommandsContextMenu(TabItemWithLocalization tab, int index)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.Template = m_menuItemTemplate;
            menuItem.Style = m_menuItemStyle;

            tab.Tag = menuItem;
            menuItem.Tag = tab;

            tab.ApplyLocalizationStrings();
            menuItem.Header = tab.Header;

            tab.Style = (Style)this.FindResource("TabItem_Style2");
            
            menuItem.Click += new RoutedEventHandler(Event_CommandsTabContextMenu_Click);

            // For example, index 0 becomes 2, right after the slider and separator, and is
            // inserted there once the menu has more than two items. The default -1 becomes 1,
            // fails the test and appends, and an index past the end appends too.
            index += 2; // Because there is a sepatator and the front, and menu lists number from 1.
            if (index > 1 && index < m_commandTabContextMenu.Items.Count)
            {
                m_commandTabContextMenu.Items.Insert(index, menuItem);
            }
            else
            {
                m_commandTabContextMenu.Items.Add(menuItem);
            }
        }

        /// <summary>
        /// Removes the default item from the stack. With a root folder and default text available,
        /// it points the item at Default plus the profile extension in the root and gives it the
        /// text as its reset content. UpdateProfileList puts the item back at the top when a scan
        /// lists that file.
        /// </summary>
        private void CheckForDefaultProfile()
        {
            if (w_profileStack.Children.Contains(m_defaultProfileItem))
            {
                w_profileStack.Children.Remove(m_defaultProfileItem);
            }

            if (String.IsNullOrEmpty(m_profileRootDirectory))
            {
                return;
            }

            if (m_defaultProfile == null)
            {
                return;
            }

            String filename = m_profileRootDirectory + "\\" + DefaultProfileFilename + "." + Folders.Pr0fileExtension;

            if (!System.IO.File.Exists(filename))
            {
                // An existing file is left untouched; only a missing one is written, in UTF-16.
                using (StreamWriter writer = new StreamWriter(filename, false, Encoding.Unicode))
                {
                    writer.Write(m_defaultProfile);
                    writer.Flush();
                    writer.Close();
                }
            }

            m_defaultProfileItem.Filename = filename;
            m_defaultProfileItem.ResetProfile = m_defaultProfile;
        }

        private void AddProfileToProfileList(ProfileItem profileItem)
        {
            AddProfileToProfileList(profileItem, -1);
        }

        /// <summary>
        /// A negative index appends, any other index inserts; either way the item receives the
        /// current link collection.
        /// </summary>
        private void AddProfileToProfileList(ProfileItem profileItem, int index)
        {
            if (index < 0)
            {
                w_profileStack.Children.Add(profileItem);
            }
            else
            {
                w_profileStack.Children.Insert(index, profileItem);
            }

            profileItem.LinkCollection = m_profileLinkCollection;
        }

        private void PopulateProductList()
        {
            // WPF refuses to set ItemsSource while Items holds entries, so they are cleared before
            // binding; the current seed is then selected.
            w_deviceList.Items.Clear();

            Binding bind = new Binding();
            bind.Source = m_seedList;

            w_deviceList.SetBinding(ItemsControl.ItemsSourceProperty, bind);
            w_deviceList.SelectedItem = Seeds.Instance.CurSeed;
        }

        /// <summary>
        /// Swaps between the show and hide animations and the two side-button styles; any exception
        /// is caught and ignored.
        /// </summary>
        private void CycleHiddenGrid()
        {
            try
            {
                if (ShowingHiddenGrid)
                {
                    HideHiddenGrid_BeginStoryboard.Storyboard.Begin();
                    w_sideButton.Style = (Style)this.FindResource("SideButtonRight_Style");
                }
                else
                {
                    ShowHiddenGrid_BeginStoryboard.Storyboard.Begin();
                    w_sideButton.Style = (Style)this.FindResource("SideButtonLeft_Style");
                }
            }
            catch
            { }
        }

        /// <summary>
        /// The custom tab is appended, so it follows the default, favorites and file-based groups.
        /// Its CreateNewCommand event opens the editor.
        /// </summary>
        private void AddCustomCommandsTab()
        {
            TabItemWithLocalization tab = AddCommandTabItem();
            tab.LocalizationReference = "Custom";

            m_customCommandList = new CustomCommadList();
            AddTabItemToCommandsContextMenu(tab);

            tab.Content = m_customCommandList;

            m_customCommandList.CreateNewCommand += new EventHandler(Event_CreateNewCommand);
        }

        /// <summary>
        /// Builds the tab set in order: defaults inserted at the front, then favorites, then one
        /// group per other XML file in the commands folder. Favorites get drop support and the
        /// remove menu; viewers of the other groups get the add-to-favorites menu.
        /// </summary>
        private void AddGroupedCommands()
        {
            AddDefaultGroupedCommands();

            // Add Favorites

            if (System.IO.File.Exists(FavoritesFullFilename))
            {
                // The favorites file must hold exactly one group, and that group's key becomes the
                // tab name. A null result or any other group count gives an empty favorites tab.
                Dictionary<String, List<CommandData>> data = XmlSerialization.DataFrom(FavoritesFullFilename, XmlSerialization.ReadType.File);
                if (data != null && data.Count == 1)
                {
                    String key = (new List<String>(data.Keys))[0];
                    m_favorites = AddCommandGroup(key, data[key]);
                }
                else
                {
                    // If the favorites files has been debased, create an empty favorites list
                    m_favorites = AddCommandGroup(FavoritesHeader, null);
                }
            }
            else
            {
                m_favorites = AddCommandGroup(FavoritesHeader, null);
            }

            // Load Other Commands
            if (Directory.Exists(Folders.GalraZoCommands))
            {
                String[] files = Directory.GetFiles(Folders.GalraZoCommands, "*.xml");

                foreach (String file in files)
                {
                    if (String.Compare(file, FavoritesFullFilename, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                    {
                        // A file can hold several groups; each becomes its own tab at the end.
                        AddCommandGroupData(XmlSerialization.DataFrom(file, XmlSerialization.ReadType.File));
                    }
                }
            }


            foreach (TabItem baseTabItem in w_commandsNavigation.Items)
            {
                // The favorites tab is found by comparing the tab's content with m_favorites.
                CommandList commandList = baseTabItem.Content as CommandList;
                if (commandList == m_favorites)
                {
                    // If it is the favorites tab
                    baseTabItem.AllowDrop = true;
                    // Dragging over the favorites tab selects it, bringing the favorites list
                    // forward to receive the drop.
                    baseTabItem.DragEnter += new DragEventHandler(Event_TabItem_DragEnter);
                }
                else
                {
                    foreach (CommandViewer commandViewer in commandList.w_commands.Children)
                    {
                        commandViewer.ContextMenu = m_commandContextMenu;
                    }
                }
            }

            if (m_favorites != null)
            {
                // Drops on the favorites list add the dragged command; viewers already loaded from
                // the file get the hover-delete marker and remove menu.
                m_favorites.AllowDrop = true;
                m_favorites.Drop += new DragEventHandler(Event_Favorites_Drop);

                foreach (CommandViewer viewer in m_favorites.w_commands.Children)
                {
                    SetupFavoritesCommandViewer(viewer);
                }
            }
        }

        private List<CommandList> AddCommandGroupData(Dictionary<String, List<CommandData>> data)
        {
            return AddCommandGroupData(data, -1);
        }

        /// <summary>
        /// A valid index, from 0 up to the tab count, inserts the groups at consecutive positions
        /// in dictionary order: index 0 with groups A and B puts A at 0 and B at 1. Any other index
        /// appends. A null dictionary yields an empty list.
        /// </summary>
        private List<CommandList> AddCommandGroupData(Dictionary<String, List<CommandData>> data, int index)
        {
            List<CommandList> commandLists = new List<CommandList>();

            if (data != null)
            {
                foreach (KeyValuePair<String, List<CommandData>> pair in data)
                {
                    if (index <= w_commandsNavigation.Items.Count && index > -1)
                    {
                        commandLists.Add(AddCommandGroup(pair.Key, pair.Value, index));
                        index++;
                    }
                    else
                    {
                        commandLists.Add(AddCommandGroup(pair.Key, pair.Value));
                    }
                }
            }

            return commandLists;
        }

        private CommandList AddCommandGroup(String name, List<CommandData> commands)
        {
            return AddCommandGroup(name, commands, -1);
        }

        private CommandList AddCommandGroup(String name, List<CommandData> commands, int index)
        {
            // Groups are sorted alphabetically, placed in a new tab at index and mirrored in the
            // strip menu. A command is kept if it is common or lists Mainstream.Alias among its
            // supported devices.
            CommandList commandList = new CommandList();
            commandList.AlphabeticallySorted = true;

            TabItemWithLocalization tab = AddCommandTabItem(index);
            tab.LocalizationReference = name;
            tab.Content = commandList;
            
            AddTabItemToCommandsContextMenu(tab, index);

            if (commands != null)
            {
                foreach (CommandData commandData in commands)
                {
                    if (commandData.IsCommonCommand || commandData.SupportedDevices.Contains(Mainstream.Alias))
                    {
                        commandList.Add(commandData);
                    }
                }
            }
            return commandList;
        }

        /// <summary>
        /// Default groups come from the localized grouped-commands XML and are inserted from
        /// position 0, so after a language change they return ahead of favorites. The new tabs are
        /// remembered for RemoveDefaultGroupedCommands, and their viewers get the add-to-favorites
        /// menu.
        /// </summary>
        private void AddDefaultGroupedCommands()
        {
            Dictionary<String, List<CommandData>> data = XmlSerialization.DataFrom(Localization.GroupedCommands.GetXmlData());
            List<CommandList> commandLists = AddCommandGroupData(data, 0);

            foreach (TabItemWithLocalization baseTabItem in w_commandsNavigation.Items)
            {
                CommandList commandList = baseTabItem.Content as CommandList;
                if (commandList != null && commandLists.Contains(commandList))
                {
                    m_defaultCommandTabs.Add(baseTabItem);
                    foreach ( CommandViewer commandViewer in commandList.w_commands.Children )
                    {
                        commandViewer.ContextMenu = m_commandContextMenu;
                    }
                }
            }
        }

        /// <summary>
        /// Undoes AddDefaultGroupedCommands: for each remembered tab it clears the tab's links,
        /// disposes its list, removes its menu entry and the tab, then forgets the tabs and forces
        /// a garbage collection.
        /// </summary>
        private void RemoveDefaultGroupedCommands()
        {
            foreach (TabItemWithLocalization tab in m_defaultCommandTabs)
            {
                MenuItem menu = tab.Tag as MenuItem;
                CommandList commandList = tab.Content as CommandList;

                tab.Tag = null;
                tab.Content = null;

                if (commandList != null)
                {
                    commandList.Dispose();
                }
                
                if (menu != null)
                {
                    m_commandTabContextMenu.Items.Remove(menu);
                }

                w_commandsNavigation.Items.Remove(tab);
            }

            m_defaultCommandTabs.Clear();

            GC.Collect();
        }

        private TabItemWithLocalization AddCommandTabItem()
        {
            return AddCommandTabItem(-1);
        }

        private TabItemWithLocalization AddCommandTabItem(int index)
        {
            TabItemWithLocalization tabItem = new TabItemWithLocalization();

            if (index < 0)
            {
                w_commandsNavigation.Items.Add(tabItem);
            }
            else
            {
                w_commandsNavigation.Items.Insert(index, tabItem);
            }

            return tabItem;
        }

        /// <summary>
        /// Hovering shows the delete marker; leaving removes it unless the pointer moved onto the
        /// marker.
        /// </summary>
        private void SetupFavoritesCommandViewer(CommandViewer viewer)
        {
            viewer.MouseEnter += new MouseEventHandler(Event_ShowDeleteMeAdorner_Favorites);
            viewer.MouseLeave += new MouseEventHandler(Event_RemoveDeleteMeAdorner_MouseLeave);
            viewer.ContextMenu = m_favoritesContextMenu;
        }

        private void AddToFavorites(CommandData command)
        {
            if (command == null)
            {
                return;
            }

            // When favorites count as default, a command moved into favorites leaves the custom
            // tab so it is not shown in both.
            if (m_isFavoritesDefault && m_customCommandList.w_commandList.ContainsCommand(command.Command.Guid))
            {
                m_customCommandList.w_commandList.Remove(command.Command.Guid);
            }

            CommandViewer commandViewer = new CommandViewer();
            commandViewer.Command = command;

            SetupFavoritesCommandViewer(commandViewer);

            // A new viewer is made for the command and added to favorites, and the file is
            // rewritten at once.
            m_favorites.Add(commandViewer);

            SaveFavorites();
        }

        private void RemoveFromFavorites(CommandData command)
        {
            if (command == null)
            {
                return;
            }

            m_favorites.Remove(command);
            SaveFavorites();

            // After removal and saving, the custom tab is refreshed when favorites count as
            // default, so a profile command hidden as a favorite can reappear there.
            if (m_isFavoritesDefault)
            {
                UpdateTheCustomTabWithProfileCommands();
            }
        }

        private void SaveFavorites()
        {
            // All favorites are written as one group named FavoritesHeader, the shape
            // AddGroupedCommands expects when reading the file back; the commands folder is
            // created if missing.
            Dictionary<String, List<CommandData>> data = new Dictionary<String, List<CommandData>>();
            List<CommandData> commands = new List<CommandData>();

            foreach (CommandViewer child in m_favorites.w_commands.Children)
            {
                commands.Add(child.Command);
            }

            data.Add(FavoritesHeader, commands);

            if (!Directory.Exists(Folders.GalraZoCommands))
            {
                Directory.CreateDirectory(Folders.GalraZoCommands);
            }

            XmlSerialization.DataToFile(data, FavoritesFullFilename);
        }

        private void RemoveFromCustom(CommandData command)
        {
            if (command == null)
            {
                return;
            }

            // The icon blast is removed and the command data disposed only if the command was
            // removed from the profile's command list.
            if (ProfileOperations.TryRemoveCommandFromCommandList(command.Command.Guid))
            {
                ProfileOperations.TryRemoveBlastFromBlastList(command.Command.Icon);

                command.Dispose();
            }
        }

        /// <summary>
        /// Runs each tick. A missing folder or an unchanged last-write time means no work;
        /// otherwise the time is stored and profiles (keeping the selected one loaded) and
        /// subfolders are resynced. A folder's last-write time changes when entries are added,
        /// removed or renamed in it.
        /// </summary>
        private void CheckProfileDirectoryForChanges()
        {
            if (!Directory.Exists(m_profileWorkingDirectory))
            {
                return;
            }

            DateTime lastWriteTime = Directory.GetLastWriteTime(m_profileWorkingDirectory);
            if (m_lastProfileDirectoryUpdate == lastWriteTime)
            {
                return;
            }

            m_lastProfileDirectoryUpdate = lastWriteTime;

            UpdateProfileList(true);
            UpdateDirectoryList();
        }

        /// <summary>
        /// Resyncs the stack with the profile files on disk. Files and items with the same name
        /// (case-insensitive) cancel out, leftover items are removed, and leftover files get items.
        /// For example, a stack of A and B over a folder holding B and C keeps B, removes A and
        /// adds C at the bottom.
        /// </summary>
        private void UpdateProfileList(bool keepSelectedProfileLoaded)
        {
            lock (m_profileListLock)
            {
                bool resel = false;

                // Get the list of profiles in the current directory
                List<String> profiles = new List<String>(Directory.GetFiles(m_profileWorkingDirectory, "*." + Folders.Pr0fileExtension));

                // Get the list of profile items in the stack
                List<ProfileItem> profileItems = new List<ProfileItem>();
                foreach (ProfileItem profileItem in w_profileStack.Children)
                {
                    profileItems.Add(profileItem);
                }

                // Remove common items in both lists
                foreach (ProfileItem profileItem in profileItems.ToArray())
                {
                    foreach (String profile in profiles.ToArray())
                    {
                        if (String.Compare(profile, profileItem.Filename, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        {
                            profiles.Remove(profile);
                            profileItems.Remove(profileItem);
                            break;
                        }
                    }
                }

                foreach (ProfileItem profileItem in profileItems)
                {
                    // The selected item's file has gone; when the caller does not keep it loaded,
                    // a replacement is loaded after the rebuild.
                    if (profileItem == SelectedProfileItem && !keepSelectedProfileLoaded)
                    {
                        resel = true;
                    }

                    w_profileStack.Children.Remove(profileItem);
                    // The default and the selected items are put back for re-use when their files
                    // show again, so they stay undisposed.
                    if (profileItem != m_defaultProfileItem && profileItem != SelectedProfileItem)
                    {
                        profileItem.Dispose();
                    }
                }
                
                foreach (String profile in profiles)
                {
                    // If the profile is the default profile, insert it at the top
                    if (String.Compare(m_defaultProfileItem.Filename, profile) == 0)
                    {
                        // Default-file matching is case-sensitive.
                        AddProfileToProfileList(m_defaultProfileItem, 0);
                    }
                    else
                    {
                        // Else if the profile is currently loaded, don't create a new 
                        // profile item for it, and insert the old on at the bottom

                        if (SelectedProfileItem != null && String.Compare(SelectedProfileItem.Filename, profile) == 0)
                        {
                            AddProfileToProfileList(SelectedProfileItem);
                        }
                        else
                        {
                            ProfileItem profileItem = new ProfileItem();
                            profileItem.Filename = profile;

                            AddProfileToProfileList(profileItem);

                            // A newly created item whose file is the profile already loaded
                            // becomes the selection.
                            if (LoadedProfile != null && String.Compare(LoadedProfile, profile) == 0)
                            {
                                SelectedProfileItem = profileItem;
                            }
                        }
                    }
                }

                // The replacement is taken at the old selected index, or the last item if the
                // stack is shorter. With index 3 and a stack of 3 items, the item at 2 is loaded.
                if (resel && w_profileStack.Children.Count > 0)
                {
                    ProfileItem selProfileItem = null;
                    if (SelectedProfileIndex < w_profileStack.Children.Count)
                    {
                        selProfileItem = w_profileStack.Children[SelectedProfileIndex] as ProfileItem;
                    }
                    else
                    {
                        selProfileItem = w_profileStack.Children[w_profileStack.Children.Count - 1] as ProfileItem;
                    }

                    if (selProfileItem != null)
                    {
                        selProfileItem.LoadProfile();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the up-one button away from the root, then resyncs the folder buttons with the
        /// subfolders of the working directory in the same way profiles are matched.
        /// </summary>
        private void UpdateDirectoryList()
        {
            if ( String.Compare( m_profileWorkingDirectory, m_profileRootDirectory, true, System.Globalization.CultureInfo.InvariantCulture ) == 0 )
            {
                w_upOneDirectory.Visibility = Visibility.Collapsed;
            }
            else
            {
                w_upOneDirectory.Visibility = Visibility.Visible;
            }

            // Get the list of Directories in the current directory
            List<String> dirs = new List<String>(Directory.GetDirectories(m_profileWorkingDirectory));

            // Get the list of directory items in the stack
            List<DirectoryItem> diritems = new List<DirectoryItem>();
            foreach (DirectoryItem diritem in w_directoryStack.Children)
            {
                diritems.Add(diritem);
            }

            // Remove common items in both lists
            foreach (DirectoryItem diritem in diritems.ToArray())
            {
                foreach (String dir in dirs.ToArray())
                {
                    if (String.Compare(diritem.Path, dir, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        diritems.Remove(diritem);
                        dirs.Remove(dir);
                        break;
                    }
                }
            }

            foreach (DirectoryItem diritem in diritems)
            {
                // The up-one button sits in the same stack and does not match a subfolder, so it
                // is skipped rather than removed.
                if (diritem != w_upOneDirectory)
                {
                    diritem.Click -= new RoutedEventHandler(Event_Directory_Click);
                    w_directoryStack.Children.Remove(diritem);
                }
            }

            foreach (String dir in dirs)
            {
                DirectoryItem diritem = new DirectoryItem();
                diritem.Path = dir;
                String[] split = dir.Split(new char[] { System.IO.Path.DirectorySeparatorChar, '/', '\\' } );
                // The last path segment is shown: a path ending in Profiles\Games shows Games.
                diritem.DisplayName = split[split.Length - 1];

                diritem.Click += new RoutedEventHandler(Event_Directory_Click);

                w_directoryStack.Children.Add(diritem);
            }
        }

        private void UpdateTheCustomTabWithProfileCommands()
        {
            UpdateTheCustomTabWithProfileCommands(false);
        }

        /// <summary>
        /// With clear set, the tab is emptied first and rebuilt from the profile. Profile commands
        /// not already shown and not default get a viewer with the custom menu, hover-delete and
        /// editor click; shown commands no longer in the profile are then removed.
        /// </summary>
        private void UpdateTheCustomTabWithProfileCommands(bool clear)
        {
            List<Guid> commands = new List<Guid>();
            List<Guid> toRemove = new List<Guid>();

            if (clear)
            {
                m_customCommandList.w_commandList.Clear();
            }

            foreach (SaiNode.Schema.SD.Command command in Zalvazo.ProfileControl.ProfileParts.Instance.CommandList)
            {
                // Favorites count as default here only when m_isFavoritesDefault is set.
                if (!m_customCommandList.w_commandList.ContainsCommand(command.Guid) && !IsDefaultCommand(command.Guid, m_isFavoritesDefault))
                {
                    CommandViewer viewer = new CommandViewer();
                    viewer.ContextMenu = m_customContextMenu;
                    
                    viewer.MouseEnter += new MouseEventHandler(Event_ShowDeleteMeAdorner_Custom);
                    viewer.MouseLeave += new MouseEventHandler(Event_RemoveDeleteMeAdorner_MouseLeave);

                    CommandData data = new CommandData();
                    data.Command = command;
                    data.Image = ProfileOperations.GetBitmapAssociatedWithCommand(command.Guid);
                    data.Name = command.Name;
                    viewer.Command = data;

                    viewer.Click += new EventHandler(Event_CustomCommand_Click);

                    m_customCommandList.w_commandList.Add(viewer);
                }

                commands.Add(command.Guid);
            }

            foreach (CommandData data in m_customCommandList.w_commandList)
            {
                if (!commands.Contains(data.Command.Guid))
                {
                    toRemove.Add(data.Command.Guid);
                }
            }

            // Removal runs after the scan because w_commandList is being enumerated above.
            foreach (Guid guid in toRemove)
            {
                m_customCommandList.w_commandList.Remove(guid);
            }

            GC.Collect();
        }

        /// <summary>
        /// The clear button is enabled only with a device. When the device has an active profile,
        /// the current profile is saved before the device's profile path, trimmed, is loaded.
        /// </summary>
        private void UpdateDevice()
        {
            if (Device == null)
            {
                w_clearButton.IsEnabled = false;
                return;
            }

            w_clearButton.IsEnabled = true;

            if (Device.IsProfileActive)
            {
                ProfileItem.Save();
                ProfileItem.Load(Device.Profile.Trim());
            }
        }

        /// <summary>
        /// Refreshes the command, name and icon of any custom-tab or favorites entry with the same
        /// Guid.
        /// </summary>
        private void UpdateCommandData(SaiNode.Schema.SD.Command command)
        {
            if (command == null)
            {
                return;
            }

            CommandData data;

            data = m_customCommandList.w_commandList.GetCommand(command.Guid);
            if (data != null)
            {
                data.Command = command;
                data.Name = command.Name;
                data.Image = ProfileOperations.GetBitmapFromBlast(command.Icon);
            }

            data = m_favorites.GetCommand(command.Guid);
            if (data != null)
            {
                data.Command = command;
                data.Name = command.Name;
                data.Image = ProfileOperations.GetBitmapFromBlast(command.Icon);
            }
        }

        /// <summary>
        /// For each profile command outside the default groups that also exists in favorites, the
        /// profile copy is replaced by the favorites copy. If their icon Guids differ, the
        /// profile's old blast is removed and the favorites image is added and assigned under the
        /// favorites icon Guid.
        /// </summary>
        private void UpdateProfileCommandsWithFavoritesData()
        {
            // The matching commands are collected first because the loop below changes the
            // profile's command list, which cannot be modified while it is enumerated.
            List<SaiNode.Schema.SD.Command> profileCommands = new List<SaiNode.Schema.SD.Command>();

            foreach (SaiNode.Schema.SD.Command command in Zalvazo.ProfileControl.ProfileParts.Instance.CommandList)
            {
                if (!IsDefaultCommand(command.Guid, false))
                {
                    profileCommands.Add(command);
                }
            }
           
            foreach (SaiNode.Schema.SD.Command command in profileCommands)
            {
               CommandData defaultCommand = m_favorites.GetCommand(command.Guid);
               Guid originalIcon = Guid.Empty;

               if (defaultCommand != null)
               {
                   if (defaultCommand.Command.Icon != command.Icon)
                   {
                       originalIcon = command.Icon;
                   }

                   ProfileOperations.RemoveCommandFromCommandList(command);
                   ProfileOperations.AddCommandToCommandList(defaultCommand.Command);
                   if (originalIcon != Guid.Empty)
                   {
                       ProfileOperations.TryRemoveBlastFromBlastList(command.Icon);
                       ProfileOperations.AddImageToBlastList(defaultCommand.Image, defaultCommand.Command.Icon);
                       ProfileOperations.AssignBlastToCommand(defaultCommand.Command.Guid, defaultCommand.Command.Icon);
                   }
               }
            }
        }

        /// <summary>
        /// Profile commands found in the default groups (favorites not counted) are renamed to the
        /// group's current name, so a language change carries into the profile. They are collected
        /// first for the same enumeration reason.
        /// </summary>
        private void UpdateProfileCommandWithCurrentLocalizedStrings()
        {
            List<SaiNode.Schema.SD.Command> profileCommands = new List<SaiNode.Schema.SD.Command>();

            foreach (SaiNode.Schema.SD.Command command in Zalvazo.ProfileControl.ProfileParts.Instance.CommandList)
            {
                if (IsDefaultCommand(command.Guid, false))
                {
                    profileCommands.Add(command);
                }
            }

            foreach (SaiNode.Schema.SD.Command command in profileCommands)
            {
                CommandData defaultCommand = GetDefaultCommand(command.Guid);
                if (defaultCommand != null)
                {
                    ProfileOperations.RenameCommand(command.Guid, defaultCommand.Name);
                }
            }
        }

        /// <summary>
        /// Any change to a programmable control may leave commands unassigned, so unused default
        /// commands are pruned.
        /// </summary>
        private void ControlProgrammableDataChanged(SaiNode.Schema.SD.ControlProgrammable control)
        {
            if (control == null)
            {
                return;
            }

            RemoveAnyUnassignedDefaultCommandsFromTheCommandList();
        }

        private void RemoveAnyUnassignedDefaultCommandsFromTheCommandList()
        {
            // Non-default commands stay in the profile even when unused; they remain in the custom
            // tab.
            List<Guid> unused = ProfileOperations.UnusedCommandGuids();
            foreach (Guid guid in unused)
            {
                // We only want to remove default commands if changes are being made to a default profile.
                if (IsDefaultCommand(guid, m_isFavoritesDefault))
                {
                    ProfileOperations.RemoveCommandFromCommandList(guid, true);
                }
            }
        }

        /// <summary>
        /// Returns the entry from the first tab, in tab order, whose CommandList has the Guid, or
        /// null. Default groups come first, so they win over favorites.
        /// </summary>
        private CommandData GetDefaultCommand(Guid commandGuid)
        {
            CommandData command = null;

            foreach (TabItem tabItem in w_commandsNavigation.Items)
            {
                CommandList commandList = tabItem.Content as CommandList;
                if (commandList != null && commandList.ContainsCommand(commandGuid))
                {
                    command = commandList.GetCommand(commandGuid);
                    break;
                }
            }

            return command;
        }

        /// <summary>
        /// True if any tab's CommandList contains the Guid; favorites are skipped unless
        /// includeFavorites is set.
        /// </summary>
        private bool IsDefaultCommand(Guid commandGuid, bool includeFavorites)
        {
            bool isDefault = false;

            foreach (TabItem tabItem in w_commandsNavigation.Items)
            {
                CommandList commandList = tabItem.Content as CommandList;
                if (commandList != null)
                {
                    if (!includeFavorites && commandList == m_favorites)
                    {
                        continue;
                    }
                    if (commandList.ContainsCommand(commandGuid))
                    {
                        isDefault = true;
                        break;
                    }
                }
            }

            return isDefault;
        }

        /// <summary>
        /// Flags the item matching the device's trimmed profile path (case-sensitive) and clears
        /// the flag on the others. An empty path clears the tracked item; with no device nothing
        /// changes.
        /// </summary>
        private void UpdateProfiledProfileItem()
        {
            if (Device == null)
            {
                return;
            }

            String profile = Device.Profile.Trim();

            if (String.IsNullOrEmpty(profile) && m_profiledProfileItem != null)
            {
                m_profiledProfileItem.IsProfiled = false;
                m_profiledProfileItem = null;
                return;
            }

            if (!String.IsNullOrEmpty(profile))
            {
                foreach (UIElement element in w_profileStack.Children)
                {
                    if (element is ProfileItem)
                    {
                        ProfileItem profileItem = element as ProfileItem;
                        if (String.Compare(profileItem.Filename, profile) == 0)
                        {
                            if (m_profiledProfileItem != null)
                            {
                                m_profiledProfileItem.IsProfiled = false;
                            }
                            m_profiledProfileItem = profileItem;
                            m_profiledProfileItem.IsProfiled = true;
                        }
                        else
                        {
                            profileItem.IsProfiled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the chosen files into the working folder. Each file keeps its name unless taken,
        /// and the next scan lists the copies.
        /// </summary>
        private void ImportExternalProfile()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.FileName = String.Empty;
            ofd.DefaultExt = ".Pr0";
            ofd.Filter = "Profile files (*.pr0)|*.pr0";
            ofd.InitialDirectory = Folders.Profile;
            
            // Show open file dialog box
            bool result = (bool) ofd.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                foreach (String filename in ofd.FileNames)
                {

                    // Test if file already exists, adjust name as needed.
                    string test = m_profileWorkingDirectory + "\\" + System.IO.Path.GetFileName(filename);
                        
                    if (System.IO.File.Exists(test))
                    {
                        // Numbers are appended before the extension until a name is free: if
                        // Game.pr0 and Game1.pr0 exist, the copy becomes Game2.pr0.
                        for (int num = 1; num < Int32.MaxValue; num++)
                        {
                            string newTest = System.IO.Path.GetFileNameWithoutExtension(test) + num + System.IO.Path.GetExtension(test);
                            newTest = m_profileWorkingDirectory + "\\" + newTest;
                            if (!System.IO.File.Exists(newTest))
                            {
                                test = newTest;
                                break;
                            }
                        }
                    }
                    
                    try
                    {
                        // Copy failures are shown per file and the loop continues with the next
                        // file.
                        System.IO.File.Copy(filename, test);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The default tabs are rebuilt from the new language's XML before profile commands are
        /// renamed, because the renaming reads names from those tabs.
        /// </summary>
        private void Event_LanguageChanged(NoArgs args)
        {
            RemoveDefaultGroupedCommands();
            AddDefaultGroupedCommands();
            UpdateProfileCommandWithCurrentLocalizedStrings();
            ApplyLocalizationStrings();
        }

        /// <summary>
        /// Selects the item whose file (case-insensitive) is the newly loaded profile, pulls
        /// favorites into the profile, applies current default names, then rebuilds the custom tab
        /// from scratch.
        /// </summary>
        private void Event_NewProfileData(NewProfileDataArgs args)
        {
            foreach (ProfileItem profileItem in w_profileStack.Children)
            {
                if (String.Compare(profileItem.Filename, LoadedProfile, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    SelectedProfileItem = profileItem;
                    break;
                }
            }

            // Update the profile commands with the favorites.
            
            UpdateProfileCommandsWithFavoritesData();

            UpdateProfileCommandWithCurrentLocalizedStrings();
            UpdateTheCustomTabWithProfileCommands(true);

            // The arrow cursor is restored once the new profile data is processed.
            Mainstream.Instance.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// The checks are separate ifs, so data matching more than one type runs more than one
        /// update.
        /// </summary>
        private void Event_ControlDataChanged(ControlDataChangeArgs args)
        {
            if (args.Data is SaiNode.Schema.SD.CommandList)
            {
                UpdateTheCustomTabWithProfileCommands();
            }
            if (args.Data is SaiNode.Schema.SD.CommandAction)
            {
                UpdateCommandData(args.Data as SaiNode.Schema.SD.Command);
            }
            if (args.Data is SaiNode.Schema.SD.ControlProgrammable)
            {
                ControlProgrammableDataChanged(args.Data as SaiNode.Schema.SD.ControlProgrammable);
            }
        }

        /// <summary>
        /// The deleted file's link is dropped and the list resynced without keeping the selection,
        /// so deleting the selected profile loads a neighbour.
        /// </summary>
        private void Event_ProfileDeleted(DeleteProfileEventArgs args)
        {
            if (m_profileLinkCollection != null)
            {
                m_profileLinkCollection.Remove(args.Filename);
            }
            UpdateProfileList(false);
        }

        private void Event_ActivateProfile(NoArgs args)
        {
            // Activation can change which file the device reports, so the profiled marker is
            // recomputed.
            UpdateProfiledProfileItem();
        }

        private void Event_ClearProfile(NoArgs args)
        {
            // Clearing can leave the device with an empty profile, which clears the profiled
            // marker.
            UpdateProfiledProfileItem();
        }

        // Misc Events

        private void Event_HiddenGridButton_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the hidden side grid in or out.
            CycleHiddenGrid();
        }

        private void Event_ProductList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a Seed selection changes the current seed; a cleared selection is ignored.
            Seed seed = w_deviceList.SelectedItem as Seed;
            if (seed == null)
            {
                return;
            }
            Seeds.Instance.CurSeed = seed;
        }

        private void Event_CreateNewButton_Click(object sender, RoutedEventArgs e)
        {
            AddNewBlankProfile();
        }
        
        // Favorites
        private void Event_AddToFavorites_Click(object sender, EventArgs e)
        {
            // The command is taken from the Tag of the menu that owns the item; a Tag that is not
            // CommandData becomes null and AddToFavorites ignores it.
            MenuItem menuItem = sender as MenuItem;
            ContextMenu ctxMenu = menuItem.Parent as ContextMenu;

            if (ctxMenu != null)
            {
                AddToFavorites(ctxMenu.Tag as CommandData);                
            }
        }

        private void Event_RemoveFromFavorites_Click(object sender, RoutedEventArgs e)
        {
            // Same lookup as add-to-favorites, through the favorites menu's Tag.
            MenuItem menuItem = sender as MenuItem;
            ContextMenu ctxMenu = menuItem.Parent as ContextMenu;

            if (ctxMenu != null)
            {
                RemoveFromFavorites( ctxMenu.Tag as CommandData );
            }
        }

        private void Event_Favorites_Drop(object sender, DragEventArgs e)
        {
            // GetData gives null when the drag carries no CommandData, and AddToFavorites ignores
            // null.
            CommandData command = (CommandData)e.Data.GetData(typeof(CommandData));

            AddToFavorites(command);
        }

        // Delete Adorner Events

        private void Event_ShowDeleteMeAdorner_Custom(object sender, MouseEventArgs e)
        {
            // Custom commands get the delete marker only when no control uses them, so assigned
            // commands cannot be removed from here.
            CommandViewer viewer = sender as CommandViewer;
            if (!ProfileOperations.IsCommandAssigned(viewer.Command.Command.Guid))
            {
                m_commandViewerShowingDeleteMeAdorner = viewer;
                m_deleteMeAdorner_Delete = RemoveFromCustom;
                ShowDeleteAdorner(m_commandViewerShowingDeleteMeAdorner);
            }
        }

        private void Event_ShowDeleteMeAdorner_Favorites(object sender, MouseEventArgs e)
        {
            // Favorites can always be deleted from the favorites list, assigned or not.
            m_commandViewerShowingDeleteMeAdorner = sender as CommandViewer;
            m_deleteMeAdorner_Delete = RemoveFromFavorites;
            ShowDeleteAdorner(m_commandViewerShowingDeleteMeAdorner);
        }

        private void Event_RemoveDeleteMeAdorner_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the viewer onto its own marker keeps the marker shown.
            if (Mouse.DirectlyOver == m_deleteMeAdorner)
            {
                return;
            }

            RemoveDeleteAdorner(m_commandViewerShowingDeleteMeAdorner);
            m_commandViewerShowingDeleteMeAdorner = null;
        }

        private void Event_DeleteMeAdorner_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Deletes only when the press began on the marker, then resets the flag.
            if (m_deleteMeAdornerClickStart)
            {
                m_deleteMeAdorner_Delete(m_commandViewerShowingDeleteMeAdorner.Command);
            }
            m_deleteMeAdornerClickStart = false;
        }

        private void Event_DeleteMeAdorner_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_deleteMeAdornerClickStart = true;
        }

        private void Event_DeleteMeAdorner_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the marker cancels a pending press; moving back onto the viewer keeps the
            // marker.
            m_deleteMeAdornerClickStart = false;
            if (Mouse.DirectlyOver == m_commandViewerShowingDeleteMeAdorner)
            {
                return;
            }

            RemoveDeleteAdorner(m_commandViewerShowingDeleteMeAdorner);
        }

        // Tab Events

        private void Event_TabItem_DragEnter(object sender, DragEventArgs e)
        {
            // Selecting the tab on drag enter lets a drag switch tabs before dropping.
            TabItem baseTabItem = sender as TabItem;

            if (baseTabItem == null)
            {
                return;
            }

            baseTabItem.IsSelected = true;
        }

        private void Event_CommandsTabContextMenu_Click(object sender, RoutedEventArgs e)
        {
            // The entry's Tag holds its tab, set by AddTabItemToCommandsContextMenu.
            MenuItem menuItem = sender as MenuItem;
            TabItem baseTabItem = menuItem.Tag as TabItem;
            baseTabItem.IsSelected = true;
            baseTabItem.BringIntoView();
        }

        private void Event_CommandsTabItem_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Check-marks the entry of the selected tab; the slider entry has no Tag and the
            // separator is not a MenuItem, so both are skipped.
            foreach (Object item in m_commandTabContextMenu.Items)
            {
                MenuItem menuItem = item as MenuItem;
                if (menuItem != null && menuItem .Tag != null )
                {
                    TabItem tabItem = menuItem.Tag as TabItem;
                    if ( tabItem != null )
                    {
                        if (tabItem.IsSelected)
                        {
                            menuItem.IsChecked = true;
                        }
                        else
                        {
                            menuItem.IsChecked = false;
                        }
                    }
                }
            }

            // Handled stops the right click from going on to the tab strip once the menu is open.
            w_commandsNavigation.ContextMenu.IsOpen = true;

            e.Handled = true;
        }

        private void Event_IconSizeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;

            // Icon size is shared across all viewers through the static CommandViewer.IconSize.
            CommandViewer.IconSize = slider.Value;
        }

        // Misc Event Handlers

        private void Event_ProfileScanTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Directory changes are checked before the profiled marker is updated, so new items
            // can be flagged in the same tick.
            m_threadHelper.MakeThreadSafe(CheckProfileDirectoryForChanges);
            m_threadHelper.MakeThreadSafe(UpdateProfiledProfileItem);
        }

        private void Event_CreateNewCommand(object sender, EventArgs e)
        {
            // A fresh command opens in the simple editor mode.
            CommandEditor.Command = ProfileOperations.CreateNewCommand();
            CommandEditor.IsAdvanced = false;
            ShowCommandEditor_BeginStoryboard.Storyboard.Begin();
        }

        private void Event_CommandEditor_Accepted(object sender, EventArgs e)
        {
            // The editor hides first in either outcome. A command whose Guid is not yet in the
            // profile is added, along with its image as a new blast; for an existing command only
            // the parts flagged as changed are applied.
            HideCommandEditor_BeginStoryboard.Storyboard.Begin();
            CommandEditor commandEditor = sender as CommandEditor;

            if (commandEditor != null)
            {
                SaiNode.Schema.SD.Command existingCommand = ProfileOperations.FindCommand(commandEditor.Command.Guid);

                if (existingCommand == null)
                {
                    ProfileOperations.AddCommandToCommandList(commandEditor.Command);
                    if (commandEditor.Image != null)
                    {
                        Guid blast = ProfileOperations.AddImageToBlastList(commandEditor.Image);
                        ProfileOperations.AssignBlastToCommand(commandEditor.Command.Guid, blast);
                    }
                }
                else
                {
                    if (commandEditor.NameUpdated)
                    {
                        ProfileOperations.RenameCommand(existingCommand.Guid, commandEditor.Command.Name);
                    }
                    if (commandEditor.ImageUpdated)
                    {
                        // The old icon Guid is kept before the blast is detached so that blast can
                        // then be removed; an empty Guid means there was none.
                        Guid oldBlastGuid = existingCommand.Icon;
                        ProfileOperations.RemoveBlastFromCommand(existingCommand);
                        if(oldBlastGuid != Guid.Empty)
                        {
                            ProfileOperations.TryRemoveBlastFromBlastList(oldBlastGuid);
                        }

                        if (commandEditor.Image != null)
                        {
                            ProfileOperations.AssignImageToCommand(existingCommand, commandEditor.Image);
                        }
                    }
                    if (commandEditor.CommandUpdated)
                    {
                        // Command data changes move over as CommandAction objects.
                        ProfileOperations.MoveCommandData(existingCommand as SaiNode.Schema.SD.CommandAction, commandEditor.Command as SaiNode.Schema.SD.CommandAction);
                    }
                }
            }
        }

        private void Event_CommandEditor_Canceled(object sender, EventArgs e)
        {
            // Cancel only hides the editor; the profile is not changed.
            HideCommandEditor_BeginStoryboard.Storyboard.Begin();
        }

        private void Event_CustomCommand_Click(object sender, EventArgs e)
        {
            CommandViewer commandViewer = sender as CommandViewer;

            if (commandViewer == null)
            {
                return;
            }

            // The editor receives the profile command itself, not a copy made here.
            CommandEditor.Command = commandViewer.Command.Command;
            ShowCommandEditor_BeginStoryboard.Storyboard.Begin();
        }

        #endregion

        #region Buttons

        private void Event_Clear_Clicked(object sender, RoutedEventArgs e)
        {
            // The broadcast also reaches this control's own Event_ClearProfile, which refreshes
            // the profiled marker.
            ProfileEvents.EventsInstance.Events.Command_ClearProfile.Broadcast(new NoArgs());
        }

        private void Event_Import_Clicked(object sender, RoutedEventArgs e)
        {
            // Imported copies appear on a later scan, once the folder's last-write time changes.
            ImportExternalProfile();
        }

        #endregion

        #region Directory Event Handlers

        private void Event_Directory_Click(object sender, RoutedEventArgs e)
        {
            DirectoryItem diritem = sender as DirectoryItem;
            // Moving into a subfolder resyncs the profile and folder lists at once instead of
            // waiting for the timer.
            m_profileWorkingDirectory = diritem.Path;

            UpdateProfileList(true);
            UpdateDirectoryList();
        }

        private void Event_UpOneDirectory_Click(object sender, RoutedEventArgs e)
        {
            // This will always have a value because when we are at the root we hide this button.
            m_profileWorkingDirectory = Directory.GetParent(m_profileWorkingDirectory).FullName;

            // The parent of a path ending in Profiles\Games ends in Profiles; both lists are
            // resynced at once.
            UpdateProfileList(true);
            UpdateDirectoryList();
        }

        #endregion

    }
}
