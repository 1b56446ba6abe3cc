using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;

using Zalvazo.ProfileEditorControl;
using Zalvazo.ProfileLinking;
using Zalvazo.CustomArgs;

namespace Zalvazo.Branding.Mainstream.Profiles
{
    /// <summary>
    /// Interaction logic for ProfileItem.xaml
    /// Represents a profile item in the ProfileExplorer
    /// This class uses a mediator pattern to customize
    /// the what it does.   See the details in the 
    /// inherited classes to see implementation details.
    /// </summary>
    public partial class ProfileItem : UserControl, IDisposable
    {
        /// <summary>
        /// Upper limit on the rename text length, enforced key by key in
        /// Event_RenameTextBox_PreviewKeyDown.
        /// </summary>
        private const int MAX_PATH = 238;

        private bool m_disposed = false;
        /// <summary>
        /// Set when a mouse button goes down inside this control and cleared in OnMouseLeave. A
        /// button release only acts when the press also started here.
        /// </summary>
        private bool m_clickedInControl = false;

        /// <summary>
        /// The mediator holds the profile state and builds the command menu. Its styles are read
        /// from this control's resources with "as", so a missing key gives null rather than an
        /// exception.
        /// </summary>
        public ProfileItem(ClassicProfile mediator)
        {
            InitializeComponent();

            Mediator = mediator;

            Mediator.Rename                     += Event_Mediator_Rename;
            Mediator.MenuItemStyle              = Resources["ContextMenu_Style1_MenuItem"] as Style;
            Mediator.MenuItemTemplate           = Resources["ContextMenu_ControlTemplate1_MenuItem"] as ControlTemplate;
            Mediator.ContextMenuStyle           = Resources["ContextMenu_Style1"] as Style;
            Mediator.SeparatorStyle             = Resources["ContextMenu_Style1_Separator"] as Style;
            Mediator.ToolTipStyle               = Resources["ToolTip_Style1"] as Style;
            Mediator.SetupFinished();

            // Setting false runs CancelRename, so the rename box starts collapsed and focus goes
            // to w_keyboardFocus.
            IsSelected                          = false;
            IsProfiled                          = false;

            // The font is copied only here, so later FontFamily changes on this control are not
            // passed to the mediator.
            Mediator.FontFamily = FontFamily;

            // KeyUp is hooked on the command menu as well as on this control, so F2 and Ctrl+P
            // still work while the menu has keyboard focus.
            Mediator.CommandMenu.KeyUp          += Event_Keyboard_KeyUp;

            // Both the arrow click and the right-click handlers open the mediator's menu through
            // this property.
            w_commandMenuArrow.ContextMenu      = Mediator.CommandMenu;
            w_renameTextBox.Visibility          = Visibility.Collapsed;
            KeyUp                               += Event_Keyboard_KeyUp;
        }

        /// <summary>
        /// Finalizer. Its thread may not touch the controls or the mediator, so it disposes only
        /// where it has their thread.
        /// </summary>
        ~ProfileItem()
        {
            if (CheckAccess())
                Dispose();
        }
        
        /// <summary>
        /// IsProfiled property.   
        /// Indicator to determine if this profile should
        /// be the indicator of the profile that is seen
        /// on the device.   An IsProfiled will indicate
        /// that this is the current profile.
        /// This has no meaning for the profile that is selected,
        /// but rather is the profile loaded on the device.
        /// </summary>
        public bool IsProfiled
        {
            get { return w_isProfiled.Visibility == Visibility.Visible; }
            // Hidden rather than Collapsed keeps the dot's layout space while it is not shown.
            set { w_isProfiled.Visibility = value == true ? Visibility.Visible : Visibility.Hidden; }
        }

        /// <summary>
        /// ProfileName property.  
        /// Sets/Gets the profile name.  
        /// This is an accessor for the Mediator.ProfileName property.
        /// </summary>
        public string ProfileName
        {
            get { return Mediator.ProfileName; }
            set
            {
                Mediator.ProfileName = value;
                // The label shows the mediator's value read back after the set, not the value
                // passed in.
                w_name.Content = Mediator.ProfileName;
            }
        }

        /// <summary>
        /// Filename property.
        /// </summary>
        public string Filename
        {
            get { return Mediator.Filename; }
            set
            {
                Mediator.Filename = value;
                // The label is refreshed from Mediator.ProfileName after the file changes.
                w_name.Content = Mediator.ProfileName;

                // An item whose file is null, empty or not on disk is collapsed. Load makes it
                // visible again without checking the file.
                if ( string.IsNullOrEmpty(Mediator.Filename) || System.IO.File.Exists(Mediator.Filename) == false)
                {
                    this.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// IsSelected property.   
        /// Determines if this profile is selected.   Only one
        /// profile can be selected at any given time.  If there is
        /// more than one that is selected, you're doing it wrong.
        /// </summary>
        public bool IsSelected
        {
            get { return w_selected.Visibility == Visibility.Visible; }
            set 
            {
                if (value == true)
                {
                    w_selected.Visibility = System.Windows.Visibility.Visible;
                    // Drops any hover brush so only the highlight shows. OnMouseEnter does not
                    // reapply it while the item is selected.
                    w_nameGrid.Background = null;
                    // Taking focus lets Event_Keyboard_KeyUp receive F2 and Ctrl+P.
                    Keyboard.Focus(this);
                }
                else
                {
                    w_selected.Visibility = System.Windows.Visibility.Hidden;
                    // Deselecting abandons an unfinished rename without saving it.
                    CancelRename();
                }
            }
        }

        /// <summary>
        /// ResetProfile property.  sets/gets the name of the default
        /// profile.  This is an accessor for Mediator.DefaultProfile.
        /// </summary>
        internal string ResetProfile
        {
            // Write-only. Callers cannot read back the value from this item.
            set { Mediator.DefaultProfile = value; }
        }

        /// <summary>
        /// LinkCollection Property
        /// </summary>
        internal ProfileLinkCollection LinkCollection
        {
            get { return Mediator.LinkCollection; }
            set { Mediator.LinkCollection = value; }
        }

        /// <summary>
        /// Gets the mediator for this profile item.   This maintains
        /// the state associated with the current profile.
        /// </summary>
        private ClassicProfile Mediator { get; set; }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // This guard makes repeated calls harmless. Both direct calls and the finalizer reach
            // this method.
            if (m_disposed)
                return;
            
            // Handlers are detached before the mediator is disposed.
            Mediator.CommandMenu.KeyUp -= Event_Keyboard_KeyUp;
            Mediator.Rename            -= Event_Mediator_Rename;
            Mediator.Dispose();

            KeyUp -= Event_Keyboard_KeyUp;
            m_disposed = true;
        }

        #region events
        /// <summary>
        /// Rename method.
        /// Renames the profile.
        /// </summary>
        public void Rename()
        {
            // A non-renameable profile never shows the box, so FinishRename cannot run for it.
            if (Mediator.IsRenameable == false)
                return;

            // Setup the text control to get renamed
            w_renameTextBox.Text = w_name.Content as string;
            // Selecting all the text before focusing means the first keystroke replaces the old
            // name.
            w_renameTextBox.Visibility = Visibility.Visible;
            w_renameTextBox.SelectAll();
            w_renameTextBox.Focus();
            Keyboard.Focus(w_renameTextBox);
        }

        /// <summary>
        /// Delete method.  
        /// Deletes the profile from the ProfileExplorer.
        /// </summary>
        public void Delete()
        {
            Mediator.Delete();
        }

        /// <summary>
        /// Reset method.
        /// Resets the profile name back to standard.
        /// </summary>
        public void Reset()
        {
            Mediator.Reset();
        }

        /// <summary>
        /// Apply method.
        /// Applies the profile to the game device.
        /// </summary>
        public void Apply()
        {
            Mediator.Apply();
        }

        /// <summary>
        /// Load method.
        /// Loads the profile.
        /// </summary>
        public void Load()
        {
            // We also want to setshow the item.   We know it is visible if someone is trying
            // to load it.
            Mediator.Load();
            // Visibility is forced after Load, even if the Filename setter collapsed this item.
            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// OnPreviewMouseLeftButtonDown override.
        /// Tracks if we clicked in the control or not
        /// for the purpose of loading.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            m_clickedInControl = true;
        }

        /// <summary>
        /// OnPreviewMouseLeftButtonUp override.
        /// If we clicked in the control, then we can
        /// do our work.
        /// If we're selected and we clicked in the 
        /// control, then we know we can rename.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);

            // A left click on the selected item starts a rename. On any other item it loads that
            // item.
            if (m_clickedInControl && IsSelected)
            {
                Rename();
                e.Handled = true;
            }
            else if (m_clickedInControl)
            {
                Load();
                e.Handled = true;
            }
        }

        /// <summary>
        /// OnMouseEnter override.
        /// Show the mouse over if appropriate.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            if (IsSelected)
                return;

            w_nameGrid.Background = (System.Windows.Media.SolidColorBrush)this.Resources["MenuMouseOverBrush"];
        }

        /// <summary>
        /// OnMouseLeave override.   Called when the mouse leaves the
        /// control.  Hide mouse over if appropriate
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Mouse didn't leave in the control, just reset tracking var.
            m_clickedInControl = false;
            if (!IsSelected)
            {
                w_nameGrid.Background = null;
            }
        }

        /// <summary>
        /// OnPreviewMouseRightButtonDown override.
        /// Tracks if we clicked in the control or not
        /// for the purpose of loading.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseRightButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseRightButtonDown(e);
            m_clickedInControl = true;
        }

        /// <summary>
        /// OnPreviewMouseRightButtonUp.
        /// Called when the mouse right button goes up while the mouse is over
        /// the control.   This will cause a menu to popup.  If it is not
        /// selected, it will need to be selected.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseRightButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseRightButtonUp(e);

            // An unselected item is loaded first, then the menu opens. A selected item only opens
            // the menu.
            if (m_clickedInControl && !IsSelected)
            {
                Load();
                w_commandMenuArrow.ContextMenu.IsOpen = true;
                e.Handled = true;
            }

            if (m_clickedInControl && IsSelected)
            {
                w_commandMenuArrow.ContextMenu.IsOpen = true;
                e.Handled = true;
            }

            m_clickedInControl = false;
        }

        /// <summary>
        /// OnDragEnter override
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);

            // Any file drop shows the copy cursor. The .exe/.lnk filter is applied only in OnDrop.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effects = DragDropEffects.Copy;
            else
                e.Effects = DragDropEffects.None;

        }

        /// <summary>
        /// OnDrop method
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            List<string> fileNames = GetDropFiles(e);
            foreach (string fileName in fileNames)
            {
                // only allow .exe and .lnk's
                string ext = Path.GetExtension(fileName).ToLowerInvariant();
                // The extension is compared in lowercase, so .EXE and .Lnk create links too. Each
                // link pairs the dropped path with this item's profile file.
                if (ext == ".exe" || ext == ".lnk")
                {
                    // problem - if we drop an item into the area of the tool strip,
                    // it is the panel that receives the drop, but not the profile item.
                    Mediator.AddNewProfileLink(new ProfileLink(fileName, Filename));
                }
            }
            // The drop is marked handled even if no file matched.
            e.Handled = true;
        }

        /// <summary>
        /// Gets the list of files from the drop event
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private static List<string> GetDropFiles(DragEventArgs e)
        {
            List<String> files = new List<String>();
            String[] droppedFiles = null;
            DataObject data = e.Data as DataObject;
            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                droppedFiles = data.GetData(DataFormats.FileDrop, true) as String[];
                // An empty drop list returns an empty list, so OnDrop adds nothing.
                if (droppedFiles.Length == 0)
                    return files;
                foreach (string fileName in droppedFiles)
                    files.Add(fileName);
            }
            return files;
        }

        /// <summary>
        /// Event_Mediator_Rename.   The mediator sends out this
        /// rename event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_Mediator_Rename(object sender, EventArgs e)
        {
            Rename();
        }

        /// <summary>
        /// Cancel Rename.  
        /// Cancels the renaming actions.
        /// </summary>
        private void CancelRename()
        {
            w_renameTextBox.Visibility = Visibility.Collapsed;
            Keyboard.Focus(w_keyboardFocus);
        }

        /// <summary>
        /// Finishes the renaming operation
        /// </summary>
        private void FinishRename()
        {
            // Empty text leaves the box open and the file untouched. Whitespace-only names pass
            // this check.
            if ( string.IsNullOrEmpty(w_renameTextBox.Text) == true )
            {
                // Do nothing - it requires a valid name.
                return;
            }

            try
            {
                // Our new profile name
                string newName = w_renameTextBox.Text;

                string oldProfileName = ProfileDoc.Instance.Profile.CurrentProfile.Name;

                // We need to change the profile file name - most of the time we should remain
                // in a state where profiles have the same names as files, but now that they can change,
                // this isn't the case anymore.

                string oldFile = Filename;
                // The directory and extension are kept and only the base name changes. For
                // example, C:\P\Old.xml renamed to Fast gives C:\P\Fast.xml.
                string newFile = Path.GetDirectoryName(Filename) + "\\" + newName + Path.GetExtension(Filename);
                // File.Move throws if the target already exists or the source is missing. The
                // catch below shows the message and keeps the box open.
                System.IO.File.Move(Filename, newFile);
                // This changes state of current selected profile, only once the file is moved.
                // This is set below too - which is not ideal, but this is a good indicator that this value HAS changed.
                ProfileDoc.Instance.Profile.CurrentProfile.Name = newName;

                // Change the filename - this will call the Mediator to change the name
                // on the control too.
                Filename = newFile;

                // Only the selected item writes its new path into the document title.
                if (IsSelected)
                {
                    // If this is our currently selected profile, restore our saved value for the profile path
                    // back into the CurrentProfile, because we just moved the old profile to a new file.
                    ProfileDoc.Instance.Profile.Doc.Title.Path = Filename;
                }

                w_renameTextBox.Visibility = Visibility.Collapsed;

                // The broadcast is sent after the move and carries both the old and new file and
                // name.
                ProfileEvents.EventsInstance.Events.ProfileRenamed.Broadcast(new ProfileRenamedEventArgs(oldFile, newFile, oldProfileName, newName));

                Keyboard.Focus(w_keyboardFocus);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Pr0fileEditorForms.Localize.Rename);
                // Focus returns to the box so the user can correct the name and press Enter again.
                w_renameTextBox.Focus();
            }
        }

        /// <summary>
        /// Event_CommandMenuArrow_MouseLeftButtonDown
        /// Pops up the command menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_CommandMenuArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            w_commandMenuArrow.ContextMenu.IsOpen = true;
            e.Handled = true;
        }

        /// <summary>
        /// Event_RenameTextBox_LostFocus.
        /// Cancels the renaming actions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_RenameTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            CancelRename();
        }

        /// <summary>
        /// Event_RenameTextBox_PreviewKeyDown
        /// Handles key presses to end the rename operation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_RenameTextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch(e.Key)
            {
                case Key.Enter:
                    // Enter is marked handled before FinishRename, so the TextBox never receives
                    // it.
                    e.Handled = true;
                    FinishRename();
                    break;

                case Key.Cancel:
                case Key.Escape:
                    CancelRename();
                    break;

                // Hitting these keys will cause a "unicode" character to not fire a input "text" event, even if we're not the ones trapping the input.  
                // So, let it through to finish filling in the ones that we can't trap.
                case Key.Back:
                case Key.Left:
                case Key.Right:
                case Key.Delete: 
                case Key.LeftShift:
                case Key.RightShift:
                    // Editing keys bypass the length cap, so a full box can still be shortened.
                    break;

                default:
                    // Once the text reaches MAX_PATH characters, every other key is blocked.
                    if (w_renameTextBox.Text.Length >= MAX_PATH)
                    {
                        // We get a MAX_PATH size limitation.  Come Windows 10, this is 
                        // likely to go away, if we hook up to the "long" file support.
                        // http://msdn.microsoft.com/en-us/library/windows/desktop/aa365247%28v=vs.85%29#maxpath
                        // w_renameTextBox.MaxLength doesn't work, because the text file can 
                        // have a MaxLength (just not MINLENGTH)
                        // much less report that size. We'll need to do it in code.
                        e.Handled = true;
                    }
                    break;

            }
        }

        /// <summary>
        /// Event_RenameTextBox_PreviewTextInput
        /// Makes sure that the new text has no invalid characters for file names
        /// Note that we have to filter this on the "Preview" instead of the "TextInput" event
        /// because we don't want the edit field to update with that character.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_RenameTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            char[] invalidFilenames = Path.GetInvalidFileNameChars();
            // Only the first character of each text input is checked against
            // Path.GetInvalidFileNameChars.
            char c = e.Text[0];

            foreach (char i in invalidFilenames)
            {
                if (i == c)
                {
                    e.Handled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Event_Keyboard_KeyUp
        /// Handles the key up so that we can trap the F2 key to rename
        /// or CTRL P to print.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_Keyboard_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
            {
                if (Mediator.IsRenameable)
                {
                    Rename();
                    e.Handled = true;
                }
            }

            // Ctrl+P fires on release of P. Either Ctrl key may be held.
            if (e.Key == Key.P)
            {
                // Verify that the user is trying to do "CTRL P" for the extra printing
                // support
                if (((Keyboard.GetKeyStates(Key.RightCtrl) | Keyboard.GetKeyStates(Key.LeftCtrl)) & KeyStates.Down) == KeyStates.Down)
                {
                    Mediator.Print();
                    e.Handled = true;
                }
            }
        }
        #endregion
    }
}
