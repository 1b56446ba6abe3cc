/*
 * A WPF control that stands for one profile file in a list and drives the shared ProfileDoc
 * document from it. A left click on an unselected item saves whatever document is open and loads
 * this file, while a click on a selected item starts an inline rename that moves the file on disk.
 * A context menu built in the constructor offers link, default, apply, reset, rename, delete,
 * print and test commands, plus one "remove link" item per program linked to this profile. Those
 * items follow the ProfileLinkCollection's add and remove events, and global events refresh the
 * enabled state and the default check mark. Dispose unhooks every handler the constructor and
 * LinkCollection attach.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using Pr0fileEditorForms;
using Zalvazo;
using Zalvazo.CustomArgs;
using Zalvazo.Helpers;
using Zalvazo.ProfileEditorControl;
using Zalvazo.ProfileEvents;
using Zalvazo.ProfileLinking;
using Zalvazo.DeviceSeeds;

namespace Zalvazo.Branding.Mainstream
{
    public partial class ProfileItem : UserControl, IDisposable
    {
        #region Constants
        /// <summary>
        /// Caps only the length of the rename text box's contents, not the length of the full path
        /// that FinishRename builds from it.
        /// </summary>
        private const int MAX_PATH = 238; //maximum file path length allowed
        #endregion
        #region Members

        private bool                                        m_disposed = false;
        /// <summary>
        /// Set when a mouse button is pressed over this control and cleared when the pointer leaves
        /// or a right button is released, so a release counts as a click only if the press began
        /// here.
        /// </summary>
        private bool                                        m_clickedInControl = false;
        private ProfileLinkCollection                       m_profileLinkCollection = null;
        /// <summary>
        /// Only a non-empty value here stops Filename from overwriting the displayed name, and it
        /// also decides whether Rename and Delete are shown.
        /// </summary>
        private string                                      m_profileName = null;
        private string                                      m_filename = null;
        /// <summary>
        /// Full text of a profile. When set, Reset writes it verbatim over the file instead of
        /// saving a blank document.
        /// </summary>
        private string                                      m_resetProfile = null;
        /// <summary>
        /// Holds one menu item per entry of m_profileLinkList, each with its ProfileLink in Tag, so
        /// those items can be found and removed from m_commandMenu again.
        /// </summary>
        private List<MenuItem>                              m_myProfileLinkMenuItems = new List<MenuItem>();
        private ContextMenu                                 m_commandMenu = new ContextMenu();

        private MenuItem                                    m_linkToProgram = new MenuItem();
        private MenuItem                                    m_setAsDefault = new MenuItem();
        private MenuItem                                    m_apply = new MenuItem();
        private MenuItem                                    m_reset = new MenuItem();
        private MenuItem                                    m_rename = new MenuItem();
        private MenuItem                                    m_delete = new MenuItem();
        private MenuItem                                    m_print = new MenuItem();
        private MenuItem                                    m_test = new MenuItem();

        private Style                                       m_menuItemStyle = null;
        private ControlTemplate                             m_menuItemTemplate = null;
        private Style                                       m_contextMenuStyle = null;
        private Style                                       m_separatorStyle = null;

        /// <summary>
        /// Kept non-null: the ProfileLinkList setter swaps null for an empty list, so Delete and
        /// the link event handlers can call ToArray, Add and Remove on it directly.
        /// </summary>
        private List<ProfileLink>                           m_profileLinkList = new List<ProfileLink>();
	    #endregion

        public ProfileItem()
        {
            // Must run first, because the Selected and IsProfiled setters below and the resource
            // lookups depend on the named parts and resources it creates.
            this.InitializeComponent();

            Selected = false;
            IsProfiled = false;

            // hook up to some events
            m_linkToProgram.Click               += new RoutedEventHandler(Event_LinkToProgram_Click);
            m_setAsDefault.Click                += new RoutedEventHandler(Event_SetAsDefault_Click);
            m_apply.Click                       += new RoutedEventHandler(Event_Apply_Click);
            m_reset.Click                       += new RoutedEventHandler(Event_Reset_Click);
            m_rename.Click                      += new RoutedEventHandler(Event_Rename_Click);
            m_delete.Click                      += new RoutedEventHandler(Event_Delete_Click);
            m_print.Click                       += new RoutedEventHandler(Event_Print_Click);
            m_test.Click                        += new RoutedEventHandler(Event_Test_Click);

            // find static resources
            m_menuItemStyle                     = (Style)this.Resources["ContextMenu_Style1_MenuItem"];
            m_menuItemTemplate                  = (ControlTemplate)this.Resources["ContextMenu_ControlTemplate1_MenuItem"];
            m_contextMenuStyle                  = (Style)this.Resources["ContextMenu_Style1"];
            m_separatorStyle                    = (Style)this.Resources["ContextMenu_Style1_Separator"];

            // apply styles to the menu
            m_commandMenu.Style                 = m_contextMenuStyle;
            m_linkToProgram.Style               = m_menuItemStyle;
            m_setAsDefault.Style                = m_menuItemStyle;
            m_apply.Style                       = m_menuItemStyle;
            m_reset.Style                       = m_menuItemStyle;
            m_rename.Style                      = m_menuItemStyle;
            m_delete.Style                      = m_menuItemStyle;
            m_print.Style                       = m_menuItemStyle;
            m_test.Style                        = m_menuItemStyle;

            // apply templates to the menu
            m_linkToProgram.Template            = m_menuItemTemplate;
            m_setAsDefault.Template             = m_menuItemTemplate;
            m_apply.Template                    = m_menuItemTemplate;
            m_reset.Template                    = m_menuItemTemplate;
            m_rename.Template                   = m_menuItemTemplate;
            m_delete.Template                   = m_menuItemTemplate;
            m_print.Template                    = m_menuItemTemplate;
            m_test.Template                     = m_menuItemTemplate;

            // set some "misc" properties
            m_setAsDefault.IsCheckable          = true;
            // A ContextMenu opens in its own popup, so it is given this control's font here.
            m_commandMenu.FontFamily            = FontFamily;

            // Registered on the menu as well as on the control, so F2 and Ctrl+P still work while
            // the open menu has keyboard focus.
            m_commandMenu.KeyUp += Event_Keyboard_KeyUp;

            // Sets the localized headers and fills the menu in a fixed order. Link items added
            // later are inserted right after "Link To Program".
            SetupCommandContextMenu();

            // Attached to the arrow, so the right-button handler and the arrow's left-button
            // handler both open it through w_commandMenuArrow.ContextMenu.
            w_commandMenuArrow.ContextMenu      = m_commandMenu;
            w_renameTextBox.Visibility          = Visibility.Hidden;

            // Test and Apply start enabled only if the current seed is already plugged in. Later
            // changes arrive through Event_ProfileButtonActivatedChanged.
            UpdateMenuOptionsStatus();

            // any keyboard event should simply route back into our event
            this.KeyUp += Event_Keyboard_KeyUp;

            m_commandMenu.Opened += Event_CommandMenu_Opened;

            // These global subscriptions keep the control reachable from EventsInstance until
            // Dispose unregisters them.
            EventsInstance.Events.ProfileButtonActivatedChanged.Register(Event_ProfileButtonActivatedChanged);
            EventsInstance.Events.StartupProfileChanged.Register(Event_StartupProfileChanged);
            EventsInstance.Events.DeviceChanged.Register(Event_DeviceChanged);
        }

        /// <summary>
        /// Relies on Dispose returning early when it has already run. Its thread may not touch the
        /// controls, so it disposes only where it has their thread.
        /// </summary>
        ~ProfileItem()
        {
            if (CheckAccess())
                Dispose();
        }

        #region Properties

        [CategoryAttribute("Profile"), DisplayName("Show Profiled")]        
        public bool IsProfiled
        {
            // Reports only whether the marker is Visible. The setter uses Hidden rather than
            // Collapsed, so the marker keeps its layout space either way.
            get { return w_isProfiled.Visibility == Visibility.Visible; }
            set { w_isProfiled.Visibility = (value) ? Visibility.Visible : Visibility.Hidden; }
        }

        public ProfileLinkCollection LinkCollection
        {
            // Setting a new collection unhooks the old one, hooks the new one and rebuilds the
            // link menu items from it.
            get { return m_profileLinkCollection; }
            set
            {
                // clean up the old collection
                if (null != m_profileLinkCollection)
                {
                    m_profileLinkCollection.ProfileLinkAdded -= new EventHandler<ProfileLinkEventArgs>(Event_ProfileLink_Added);
                    m_profileLinkCollection.ProfileLinkRemoved -= new EventHandler<ProfileLinkEventArgs>(Event_ProfileLink_Removed);
                }

                // update the new collection
                m_profileLinkCollection = value;

                // hook up the new collection
                if (null != m_profileLinkCollection)
                {
                    m_profileLinkCollection.ProfileLinkAdded += new EventHandler<ProfileLinkEventArgs>(Event_ProfileLink_Added);
                    m_profileLinkCollection.ProfileLinkRemoved += new EventHandler<ProfileLinkEventArgs>(Event_ProfileLink_Removed);

                    // update this user control's profile link list
                    ProfileLinkList = m_profileLinkCollection.FindProfile(m_filename);
                }
                else
                {
                    // Assigning null through the setter removes the old link menu items and leaves
                    // an empty list.
                    ProfileLinkList = null;
                }
            }
        }

        [DisplayName("Name"), CategoryAttribute("Profile")]
        public string ProfileName
        {
            set
            {
                w_name.Content = value;
                m_profileName = value;
                // Rename and Delete are shown only when no name is given, so IsRenameable, the F2
                // shortcut and Rename all depend on this branch.
                if (string.IsNullOrEmpty(m_profileName))
                {
                    m_rename.Visibility = Visibility.Visible;
                    m_delete.Visibility = Visibility.Visible;
                }
                else
                {
                    m_rename.Visibility = Visibility.Hidden;
                    m_delete.Visibility = Visibility.Hidden;
                }
            }
            // Returns the displayed text, which may be the file name set by Filename rather than
            // m_profileName.
            get { return w_name.Content as string;}
        }

        [CategoryAttribute("Profile"), DisplayName("Filename of the profile that this user control represents")]
        public string Filename
        {
            set
            {
                m_filename = value;
                // Without an explicit name, the label shows the file name without its folder or
                // extension. For example, "C:\Profiles\Racing.xml" is shown as "Racing".
                if (string.IsNullOrEmpty(m_profileName))
                {
                    w_name.Content = Path.GetFileNameWithoutExtension(m_filename);
                }

                //if the file is not there, remove ability to click this
                if (String.IsNullOrEmpty(m_filename) || !System.IO.File.Exists(m_filename))
                {
                    // A missing or empty file hides the whole control, so it can no longer be
                    // clicked.
                    Visibility = Visibility.Hidden;
                }
                else
                {
                    Visibility = Visibility.Visible;
                }

                // Re-reads the startup profile so the "Set as Default" check mark matches the new
                // path. FinishRename and SaveCleanProfile depend on this when they reassign
                // Filename.
                UpdateDefaultProfileFromRegistry();
            }
            get { return m_filename; }
        }

        [CategoryAttribute("Profile")]        
        public bool Selected
        {
            set
            {
                if (value)
                {
                    // Selecting clears any hover highlight and takes keyboard focus so F2 and
                    // Ctrl+P reach Event_Keyboard_KeyUp.
                    w_selected.Visibility = Visibility.Visible;
                    w_nameGrid.Background = null;
                    Keyboard.Focus(this);
                }
                else
                {
                    w_selected.Visibility = Visibility.Collapsed;
                    // Deselecting abandons an open rename without moving the file.
                    CancelRename();
                }
            }
            get { return w_selected.Visibility == Visibility.Visible; }
        }

        public string ResetProfile
        {
            // Write-only; SaveCleanProfile reads the stored text.
            set { m_resetProfile = value; }
        }

        private bool IsRenameable
        {
            // Follows ProfileName: a rename is allowed only while the Rename menu item is visible,
            // which is when no profile name has been set.
            get { return (Visibility.Visible == m_rename.Visibility); }
        }

        private List<ProfileLink> ProfileLinkList
        {
            get { return m_profileLinkList; }
            // Removes only the link items this control created, leaving the fixed commands and
            // separators in place, then adds one menu item per link in the new list.
            set
            {
                // clean up the old list
                foreach (MenuItem item in m_myProfileLinkMenuItems)
                {
                    m_commandMenu.Items.Remove(item);
                }
                m_myProfileLinkMenuItems.Clear();

                // install the new list
                m_profileLinkList = value;
                if (null != m_profileLinkList)
                {
                    foreach (ProfileLink link in m_profileLinkList)
                    {
                        AddNewProfileLinkToContextMenu(link);
                    }
                }
                else
                {
                    m_profileLinkList = new List<ProfileLink>();
                }
            }
        }

        #endregion

        #region Methods
        public static void Load(string filename)
        {
            try
            {
                // Mainstream.Instance is a shared window, so the wait cursor covers the whole
                // window. The finally block restores the arrow cursor even when Open throws.
                Mainstream.Instance.Cursor = Cursors.Wait;
                // A false return means the open failed. The message is shown and no OnNewDoc is
                // raised, so listeners are not told about a document that did not load.
                if (!ProfileDoc.Instance.Profile.Doc.File.Open(filename))
                {
                    Zalvazo.MessageBox.RtlAwareMessageBox.MessageBoxOK(Localize.FileOpenFailed, "Load: Error");
                }
                else
                {
                    // force an OnNewDoc event since we just loaded it
                    ProfileDoc.Instance.Profile.OnNewDoc();
                }
            }
            catch (Exception e)
            {
                Zalvazo.MessageBox.RtlAwareMessageBox.MessageBoxOK(e.Message, "Load: Error");
            }
            finally
            {
                Mainstream.Instance.Cursor = Cursors.Arrow;
            }
        }

        public static void Save()
        {
            // Nothing is written unless a profile is loaded and has a path. OnSavingDoc runs
            // before the write so listeners can update the document first.
            if (ProfileDoc.Instance.Profile.IsProfileLoaded && !String.IsNullOrEmpty(ProfileDoc.Instance.Profile.Doc.Title.Path))
            {
                ProfileDoc.Instance.Profile.OnSavingDoc(ProfileDoc.Instance.Profile.Doc.Title.Path);
                ProfileDoc.Instance.Profile.Doc.File.Save(ProfileDoc.Instance.Profile.Doc.Title.Path);
            }
        }

        public static List<string> GetDropFiles(DragEventArgs e)
        {
            List<string> paths = new List<string>();

            string[] files = null;
            DataObject dataObject = e.Data as DataObject;
            // Every path in the file drop is copied in order. If the data holds no file drop, an
            // empty list is returned.
            if (dataObject.GetDataPresent(DataFormats.FileDrop))
            {
                // Extract string from first array element (the only file expected)
                files = dataObject.GetData(DataFormats.FileDrop, true) as string[];
                if (files.Length > 0)
                {
                    foreach (string path in files)
                    {
                        paths.Add(path);
                    }
                }
            }
            return paths;
        }

        public void Dispose()
        {
            // Makes repeated calls harmless, including the one the finalizer may make after Delete
            // has already disposed.
            if (m_disposed)
            {
                return;
            }

            // unhook event handlers
            m_linkToProgram.Click -= new RoutedEventHandler(Event_LinkToProgram_Click);
            m_setAsDefault.Click -= new RoutedEventHandler(Event_SetAsDefault_Click);
            m_apply.Click -= new RoutedEventHandler(Event_Apply_Click);
            m_reset.Click -= new RoutedEventHandler(Event_Reset_Click);
            m_rename.Click -= new RoutedEventHandler(Event_Rename_Click);
            m_delete.Click -= new RoutedEventHandler(Event_Delete_Click);
            m_print.Click -= new RoutedEventHandler(Event_Print_Click);
            m_test.Click -= new RoutedEventHandler(Event_Test_Click);

            m_commandMenu.KeyUp -= Event_Keyboard_KeyUp;
            this.KeyUp -= Event_Keyboard_KeyUp;

            m_commandMenu.Opened -= Event_CommandMenu_Opened;

            EventsInstance.Events.ProfileButtonActivatedChanged.Unregister(Event_ProfileButtonActivatedChanged);
            EventsInstance.Events.StartupProfileChanged.Unregister(Event_StartupProfileChanged);
            EventsInstance.Events.DeviceChanged.Unregister(Event_DeviceChanged);

            if (null != m_profileLinkCollection)
            {
                m_profileLinkCollection.ProfileLinkAdded -= new EventHandler<ProfileLinkEventArgs>(Event_ProfileLink_Added);
                m_profileLinkCollection.ProfileLinkRemoved -= new EventHandler<ProfileLinkEventArgs>(Event_ProfileLink_Removed);
            }

            m_disposed = true;
        }

        public void ApplyLocalizationStrings()
        {
            // Link items have their "remove link" text rebuilt as well, so a language change
            // reaches them too.
            foreach (MenuItem item in m_myProfileLinkMenuItems)
            {
                SetProfileLinkContextMenuText(item);
            }

            m_linkToProgram.Header          = Localize.LinkToProgram;
            m_setAsDefault.Header           = Localize.SetAsDefault;
            m_apply.Header                  = Localize.Apply;
            m_reset.Header                  = Localize.Reset;
            m_rename.Header                 = Localize.Rename;
            m_delete.Header                 = Localize.Delete;
            m_print.Header                  = Localize.Print;
            m_test.Header                   = Localize.Test;
        }

        public void Rename()
        {
            if (!IsRenameable)
            {
                return;
            }

            // Starts from the text on display, selected in full, so typing replaces the whole
            // name. FinishRename or CancelRename ends the edit.
            w_renameTextBox.Text = w_name.Content as string;
            w_renameTextBox.Visibility = Visibility.Visible;
            w_renameTextBox.SelectAll();
            w_renameTextBox.Focus();
            Keyboard.Focus(w_renameTextBox);
        }

        /// <summary>
        /// Links are removed and the ini file saved before the delete is broadcast. Dispose runs
        /// last. This method does not touch the profile file itself. An exception is shown as a
        /// message and stops the delete, leaving the earlier steps done.
        /// </summary>
        public void Delete()
        {
            try
            {
                // force the removal of all links to this profile
                foreach (ProfileLink link in ProfileLinkList.ToArray())
                {
                    m_profileLinkCollection.Remove(link);
                }

                // need to flush the ini file
                if (null != m_profileLinkCollection)
                {
                    m_profileLinkCollection.Save();
                }

                // broadcast that we have deleted a profile
                EventsInstance.Events.Command_DeleteProfile.Broadcast(new DeleteProfileEventArgs(m_filename));

                // remove us from the list
                Dispose();
            }
            catch (Exception e)
            {
                Zalvazo.MessageBox.RtlAwareMessageBox.MessageBoxOK(e.Message, "Delete: Error");
            } 
        }

        public void Reset()
        {
            // Reset and SaveCleanProfile do the same thing; both overwrite the file with a clean
            // profile and make it the loaded document.
            SaveCleanProfile();
        }

        public void SaveCleanProfile()
        {
            // we can safely reset this profile - so reset it
            if (null == m_resetProfile)
            {
                // Saves whatever profile is open to its own path before the document object is
                // replaced by a new empty one.
                Save();
                ProfileDoc.Instance.Profile.Doc.File.New();
                // The blank document is given this item's path, announced, and then written over
                // the file, so this file now holds the blank profile and is the loaded document.
                ProfileDoc.Instance.Profile.Doc.Title.Path = m_filename;
                ProfileDoc.Instance.Profile.OnNewDoc();
                ProfileDoc.Instance.Profile.OnSavingDoc(m_filename);
                ProfileDoc.Instance.Profile.Doc.File.Save(m_filename);
            }
            else
            {
                // The second argument false overwrites the file rather than appending, so its
                // contents become exactly m_resetProfile.
                StreamWriter sw = new StreamWriter(m_filename, false);
                sw.Write(m_resetProfile);
                sw.Flush();
                sw.Close();

                // load it up, and tell people about the new document
                if (!ProfileDoc.Instance.Profile.Doc.File.Open(m_filename))
                {
                    Zalvazo.MessageBox.RtlAwareMessageBox.MessageBoxOK(Localize.FileOpenFailed, "SaveCleanProfile: Error");
                }
                else
                {
                    ProfileDoc.Instance.Profile.OnNewDoc();
                }
            }

            // Runs the Filename setter again to refresh the control's visibility, label and
            // default check mark after the file has been rewritten.
            Filename = m_filename;
        }

        public void Apply()
        {
            // The broadcast carries no arguments, so this item names no file in it.
            EventsInstance.Events.Command_ActivateProfile.Broadcast(new NoArgs());
        }

        public void Print()
        {
            EventsInstance.Events.Command_PrintProfile.Broadcast(new NoArgs());
        }

        public void LoadProfile()
        {
            // Saves the open profile to its own path before this file replaces it, so edits to the
            // previous profile are written first.
            Save();
            Load(m_filename);
        }

        #endregion

        #region Overrides

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            m_clickedInControl = true;
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);

            // A release over an item that is already selected starts a rename. On an unselected
            // item it loads the profile instead. Either way the event is marked handled.
            if (m_clickedInControl && Selected)
            {
                Rename();
                e.Handled = true;
            }
            else if (m_clickedInControl)
            {
                LoadProfile();
                e.Handled = true;
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            if (Selected)
            {
                // nothing to do
                return;
            }

            // The hover brush is skipped for a selected item, and the Selected setter clears it
            // again when an item becomes selected.
            w_nameGrid.Background = Resources["MenuMouseOverBrush"] as SolidColorBrush;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            // Clearing the flag here means a press that moves off the control and is released
            // elsewhere never counts as a click.
            m_clickedInControl = false; 

            if (!Selected)
            {
                w_nameGrid.Background = null;
            }
        }

        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseRightButtonDown(e);
            m_clickedInControl = true;
        }

        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseRightButtonUp(e);

            // A right click on an unselected item first loads its profile, so the menu's commands
            // act on that document. On a selected item it only opens the menu.
            if (m_clickedInControl && !Selected)
            {
                LoadProfile();
                w_commandMenuArrow.ContextMenu.IsOpen = true;
                e.Handled = true;
            }
            if (m_clickedInControl && Selected)
            {
                w_commandMenuArrow.ContextMenu.IsOpen = true;
                e.Handled = true;
            }
            // Reset after every right-button release so a later release without a new press does
            // nothing.
            m_clickedInControl = false;
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Link is offered for any file drop. OnDrop then keeps only program files.
                e.Effects = DragDropEffects.Link;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }  
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);

            List<string> dropped = GetDropFiles(e);
            string extension;
            foreach (string str in dropped)
            {
                extension = Path.GetExtension(str);
                // The comparison is case-sensitive: "Game.exe" is linked but "Game.EXE" is not.
                // Each accepted path becomes a ProfileLink to this profile's file.
                if (extension == ".exe" | extension == ".lnk")
                    AddNewProfileLink(new ProfileLink(str, m_filename));
            }
            e.Handled = true;
        }
        #endregion

        #region Private Methods

        private void UpdateMenuOptionsStatus()
        {
            // Test and Apply follow the plug-in state of the current seed. The other commands are
            // not affected.
            if (Seeds.Instance.CurSeedPluggedIn)
            {
                m_test.IsEnabled = true;
                m_apply.IsEnabled = true;
            }
            else 
            {
                m_test.IsEnabled = false;
                m_apply.IsEnabled = false;
            }
        }

        private void SetupCommandContextMenu()
        {
            // clean up the current menu
            m_commandMenu.Items.Clear();
            
            // need to ensure the "correct" language is loaded for localization to work
            ApplyLocalizationStrings();

            // then add to the context menu
            m_commandMenu.Items.Add(m_linkToProgram);
                m_commandMenu.Items.Add(new Separator() { Style = m_separatorStyle });
            m_commandMenu.Items.Add(m_setAsDefault);
            m_commandMenu.Items.Add(m_apply);
            m_commandMenu.Items.Add(m_reset);
                m_commandMenu.Items.Add(new Separator() { Style = m_separatorStyle });
            m_commandMenu.Items.Add(m_rename);
            m_commandMenu.Items.Add(m_delete);
            m_commandMenu.Items.Add(m_print);
            m_commandMenu.Items.Add(m_test);
        }
        
        private void SetProfileLinkContextMenuText(MenuItem item)
        {
            if (null == item)
            {
                return;
            }

            ProfileLink link = item.Tag as ProfileLink;
            string name = string.Empty;
            // A missing tag or an empty program leaves the name empty. Otherwise a program
            // "C:\Games\Racer.exe" yields "Racer" for the RemoveLinkTo format.
            if ((null != link) && !string.IsNullOrEmpty(link.Program))
            {
                name = Path.GetFileNameWithoutExtension(link.Program);
            }
            item.Header = string.Format(Localize.RemoveLinkTo, string.IsNullOrEmpty(name) ? string.Empty : name);
        }

        private void AddNewProfileLinkToContextMenu(ProfileLink newLink)
        {
            MenuItem myItem = new MenuItem();
            // Each item removes its own link when clicked, finding it again through Tag in
            // RemoveProfileToProgramLink.
            myItem.Click        += new RoutedEventHandler(Event_RemoveProfileToProgramLink);
            myItem.Tag          = newLink;
            myItem.Style        = m_menuItemStyle;
            myItem.Template     = m_menuItemTemplate;
            SetProfileLinkContextMenuText(myItem);
            m_myProfileLinkMenuItems.Add(myItem);

            // Let's see if we can pull the link program's icon to the context menu
            System.Drawing.Icon win32Icon = FileIcon.GetFileIcon(newLink.Program, FileIcon.Size.LARGE);
            ImageSource imageSource;

            // create a tooltip to go with the program link icon
            ToolTip_Command toolTipCommand  = new ToolTip_Command();
            toolTipCommand.Title            = Path.GetFileNameWithoutExtension(newLink.Program);
            toolTipCommand.Description      = newLink.Program;
            myItem.ToolTip                  = new System.Windows.Controls.ToolTip() { Content = toolTipCommand, Style = this.Resources["ToolTip_Style1"] as Style };

            // large ICO for the tooltip
            if (null != win32Icon)
            {
                imageSource                 = ImageHelpers.ConvertToBitmapSource(win32Icon.ToBitmap());
                toolTipCommand.ImageSource  = imageSource;
                FileIcon.DestroyIcon(win32Icon);
            }

            // small ICO for the menu
            win32Icon                       = FileIcon.GetFileIcon(newLink.Program, FileIcon.Size.SMALL);
            if (null != win32Icon)
            {
                imageSource                 = ImageHelpers.ConvertToBitmapSource(win32Icon.ToBitmap());
                myItem.Icon                 = new Image() { Source = imageSource };
                FileIcon.DestroyIcon(win32Icon);
            }

            // insert after the "Link To Program" menu item
            m_commandMenu.Items.Insert(m_commandMenu.Items.IndexOf(m_linkToProgram) + 1, myItem);
        }

        private void RemoveProfileLinkFromContextMenu(ProfileLink link)
        {
            foreach (MenuItem item in m_myProfileLinkMenuItems.ToArray())
            {
                ProfileLink comparedLink = item.Tag as ProfileLink;
                // Links are matched with ==, and only the first matching menu item is removed.
                if (comparedLink == link)
                {
                    m_myProfileLinkMenuItems.Remove(item);
                    m_commandMenu.Items.Remove(item);   
                    break;
                }
            }
        }

        private void AddNewProfileLink(ProfileLink newLink)
        {
            // Only saves the ini file when Add reports a change. The menu item itself is added by
            // Event_ProfileLink_Added, not here.
            if (m_profileLinkCollection.Add(newLink))
            {
                m_profileLinkCollection.Save();
            }
        }

        private void RemoveProfileToProgramLink(MenuItem menuItem)
        {
            if (null == m_profileLinkCollection)
            {
                return;
            }

            if (null == menuItem)
            {
                return;
            }

            ProfileLink targetLink = menuItem.Tag as ProfileLink;
            // Saves after removing. The menu item goes away through Event_ProfileLink_Removed.
            m_profileLinkCollection.Remove(targetLink);
            m_profileLinkCollection.Save();
        }

        private void CancelRename()
        {
            w_renameTextBox.Visibility = Visibility.Hidden;
            // Focus is moved to a separate element so keystrokes no longer reach the now-hidden
            // text box.
            Keyboard.Focus(w_keyboardFocus);
        }

        private void FinishRename()
        {
            try
            {
                // Empty text returns early and leaves the text box open for further editing.
                if (string.IsNullOrEmpty(w_renameTextBox.Text))
                {
                    return;
                }
                // Build the new path
                string newPath = Path.GetDirectoryName(m_filename) + "\\" + w_renameTextBox.Text + Path.GetExtension(m_filename);

                // Rename the profile on disk
                System.IO.File.Move(m_filename, newPath);

                // Update our state to reflect the change
                Filename = newPath;
                if (Selected)
                {
                    // When this profile is the loaded one, the document's path follows the move so
                    // a later Save writes to the renamed file.
                    ProfileDoc.Instance.Profile.Doc.Title.Path = Filename;
                }

                // All done - cancel any rename logic that was in progress
                w_renameTextBox.Visibility = Visibility.Hidden;
                Keyboard.Focus(w_keyboardFocus);
            }
            catch (Exception e)
            {
                Zalvazo.MessageBox.RtlAwareMessageBox.MessageBoxOK(e.Message, "FinishRename: Error");
                // On failure the text box keeps focus so the name can be corrected or cancelled.
                w_renameTextBox.Focus();
            }
        }

        private void UpdateDefaultProfileFromRegistry()
        {
            string profile = null;
            // If the registry read fails, the check mark is left as it was.
            if (Registry.GetStartupProfile(Mainstream.Alias, out profile))
            {
                SetDefaultProfileChecked(profile);
            }
        }

        private void SetDefaultProfileChecked(string profile)
        {
            if (string.IsNullOrEmpty(profile))
            {
                m_setAsDefault.IsChecked = false;
                return;
            }

            // The comparison is case-sensitive under the invariant culture, so "C:\P\a.xml" and
            // "C:\p\a.xml" do not match. An empty profile unchecks every item.
            if (string.Compare(profile, m_filename, false, CultureInfo.InvariantCulture) == 0)
            {
                m_setAsDefault.IsChecked = true;
                return;
            }

            m_setAsDefault.IsChecked = false;
        }

        #endregion

        #region Events

        private void Event_RemoveProfileToProgramLink(object sender, RoutedEventArgs e)
        {
            RemoveProfileToProgramLink(sender as MenuItem);
            e.Handled = true;
        }

        private void Event_Delete_Click(object sender, RoutedEventArgs e)
        {
            Delete();
            e.Handled = true;
        }

        private void Event_Rename_Click(object sender, RoutedEventArgs e)
        {
            Rename();
            e.Handled = true;
        }

        private void Event_Reset_Click(object sender, RoutedEventArgs e)
        {
            Reset();
            e.Handled = true;
        }

        private void Event_Apply_Click(object sender, RoutedEventArgs e)
        {
            Apply();
            e.Handled = true;
        }

        private void Event_SetAsDefault_Click(object sender, RoutedEventArgs e)
        {
            // Because m_setAsDefault is checkable, IsChecked already holds the new state when
            // Click runs. A failed registry write or removal flips it back.
            e.Handled = true;

            if (m_setAsDefault.IsChecked)
            {
                if (!Registry.SetStartupProfile(Mainstream.Alias, m_filename))
                {
                    m_setAsDefault.IsChecked = false;
                    return;
                }
            }
            else
            {
                if (!Registry.RemoveStartupProfile(Mainstream.Alias))
                {
                    m_setAsDefault.IsChecked = true;
                }
            }
        }

        private void Event_LinkToProgram_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();

            // set initial dir to start menu
            openDialog.InitialDirectory = Folders.GetFolder(SafeNativeMethods.FolderID.CSIDL_APPDATA_PROGRAMS);
            openDialog.DefaultExt = ".exe";
            openDialog.Filter = "(*.exe;*.lnk)|*.exe;*.lnk";

            // ShowDialog returns a nullable bool. A null result is treated like Cancel.
            if (openDialog.ShowDialog() ?? false)
            {
                ProfileLink newLink = new ProfileLink(openDialog.FileName, m_filename);

                if (!string.IsNullOrEmpty(newLink.Program))
                {
                    AddNewProfileLink(newLink);
                }
            }
            e.Handled = true;
        }

        private void Event_Print_Click(object sender, RoutedEventArgs e)
        {
            Print();
            e.Handled = true;
        }

        private void Event_Test_Click(object sender, RoutedEventArgs e)
        {
            EventsInstance.Events.Command_TestProfile.Broadcast(new NoArgs());
            e.Handled = true;
        }

        private void Event_CommandMenuArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the arrow's context menu with the left button.
            w_commandMenuArrow.ContextMenu.IsOpen = true;
            e.Handled = true;
        }

        private void Event_RenameTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Losing focus abandons the rename, and the file stays where it is.
            CancelRename();
        }

        private void Event_RenameTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    // Enter is marked handled before FinishRename runs, so the text box never
                    // receives it.
                    e.Handled = true;
                    FinishRename();
                    break;
                case Key.Escape:
                case Key.Cancel:
                    CancelRename();
                    break;
                //Case: Max text length, only permit keys that make sense
                case Key.Left:
                case Key.Right:
                case Key.Delete:
                case Key.LeftShift:
                case Key.RightShift:
                case Key.Back:
                    break;
                default:
                    // Once the text reaches MAX_PATH (238) characters, any other key is blocked.
                    // For example, at 238 characters "a" is refused but Back and Delete still
                    // work.
                    if (this.w_renameTextBox.Text.Length >= MAX_PATH)
                    {
                        e.Handled = true;
                    }
                    break;
            }
        }

        private void Event_RenameTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // reject any character that is not allowed in a file name
            char[] invalidChars = Path.GetInvalidFileNameChars();
            // Only the first character of the composed text is checked against the characters Path
            // reports as invalid in file names.
            char typed = e.Text[0];
            foreach (char invalid in invalidChars)
            {
                if (invalid == typed)
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        void Event_ProfileButtonActivatedChanged(ProfileButtonActivatedChanged args)
        {
            UpdateMenuOptionsStatus();
        }

        private void Event_StartupProfileChanged(StartupProfileChangedEventArgs args)
        {
            // Updates for another alias are ignored, so only changes to this application's startup
            // profile move the check mark.
            if (args.Alias != Mainstream.Alias)
            {
                return;
            }

            SetDefaultProfileChecked(args.Profile);
        }

        private void Event_DeviceChanged(DeviceChangedArgs args)
        {
            // Re-reads the stored startup profile on a device change so the check mark reflects
            // the registry.
            UpdateDefaultProfileFromRegistry();
        }

        private void Event_Keyboard_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 renames only when the Rename item is visible. Ctrl+P accepts either Ctrl key.
            if ((Key.F2 == e.Key) && (Visibility.Visible == m_rename.Visibility))
            {   // press F2 to rename
                Rename();
                e.Handled = true;
            }
            else if ((Key.P == e.Key) && (KeyStates.Down == (Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down)
                                           || KeyStates.Down == (Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down)))
            {   // press CTRL+P to print
                Print();
                e.Handled = true;
            }
        }

        void Event_ProfileLink_Added(object sender, ProfileLinkEventArgs args)
        {
            // Only need to match on profile file name
            if (string.Compare(args.Link.Profile, m_filename, false, CultureInfo.InvariantCulture) == 0)
            {
                ProfileLinkList.Add(args.Link);
                AddNewProfileLinkToContextMenu(args.Link);
            }
        }

        private void Event_ProfileLink_Removed(object sender, ProfileLinkEventArgs args)
        {
            // Removes only the first entry equal to the reported link, from the list and from the
            // menu.
            foreach (ProfileLink link in ProfileLinkList.ToArray())
            {
                if (link == args.Link)
                {
                    ProfileLinkList.Remove(link);
                    RemoveProfileLinkFromContextMenu(link);
                    break;
                }
            }
        }

        /// <summary>
        /// When this item's check mark disagrees with the stored startup profile, that profile is
        /// broadcast again, so every item resets its check mark from the registry through
        /// Event_StartupProfileChanged.
        /// </summary>
        void Event_CommandMenu_Opened(object sender, RoutedEventArgs e)
        {
            // re-sync the default profile check marks with the startup profile stored in the registry
            string currentProfile = string.Empty;
            if (Registry.GetStartupProfile(Mainstream.Alias, out currentProfile))
            {
                // A case-sensitive match of this file against the stored profile decides whether
                // this item should be the checked one.
                bool amCurrent = (string.Compare(m_filename, currentProfile) == 0);
                if ((m_setAsDefault.IsChecked && !amCurrent) || (!m_setAsDefault.IsChecked && amCurrent))
                {
                    EventsInstance.Events.StartupProfileChanged.Broadcast(new StartupProfileChangedEventArgs(Mainstream.Alias, currentProfile));
                }
            }
        }
        #endregion
    }
}
