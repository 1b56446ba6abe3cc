/*
 * A WPF user control that edits one command: its name, its icon, and up to three action blocks
 * shown in the press, repeat and release sub-editors. Assigning Command fills the name box and
 * icon, picks the mode and timing flags, and hands each child action block to the sub-editor that
 * matches its block type. The OK button re-attaches only the blocks that belong to the current
 * mode, writes the name back, then raises Accepted. Cancel detaches the repeat and release blocks
 * in simple mode and raises Canceled. Popup tooltips are turned off; the hovered element's tooltip
 * text is shown in a fixed panel instead.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using Microsoft.Win32;
using Pr0fileEditorForms;
using Zalvazo.Helpers;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// Interaction logic for CommandEditor.xaml
    /// </summary>
    public partial class CommandEditor : System.Windows.Controls.UserControl
    {
        #region Private Members

        /// <summary>
        /// Backs EnableAdvancedEditor; while it is false, IsAdvanced refuses to switch to advanced
        /// mode.
        /// </summary>
        private bool m_enableAdvancedEditor = false;

        /// <summary>
        /// The shown icon, owned by this editor; the Image setter disposes it whenever it is
        /// replaced.
        /// </summary>
        private Bitmap m_image = null;
        /// <summary>
        /// Null until Command is assigned; UpdateCommandWithEditorValues does nothing while it is
        /// null.
        /// </summary>
        private SaiNode.Schema.SD.Command m_command = null;

        /// <summary>
        /// Set by every Image assignment and cleared at the end of the Command setter, so loading
        /// the command's own icon does not count as an edit.
        /// </summary>
        private bool m_imageUpdated = false;
        /// <summary>
        /// Set only when accepting writes a name that differs from the command's current name.
        /// </summary>
        private bool m_nameUpdated = false;

        /// <summary>
        /// The delete adorner and the element it sits on are set together and cleared together, so
        /// either being non-null means an adorner is showing.
        /// </summary>
        private Adorner m_deleteMeAdorner = null;
        /// <summary>
        /// Set when a press starts on the adorner, so a release there clears the image only if the
        /// press also began there.
        /// </summary>
        private bool m_deleteMeAdornerClickStart = false;
        private UIElement m_adornedElement = null;

        /// <summary>
        /// The element last under the mouse, so the tooltip lookup runs only when the pointer
        /// reaches a different element.
        /// </summary>
        private FrameworkElement m_previousToolTipElement = null;

        #endregion
        #region Public Events

        /// <summary>
        /// Raised after the name has been written back into the command, with null event args.
        /// </summary>
        public event EventHandler Accepted;
        public event EventHandler Canceled;

        #endregion
        #region Public Interface

        /// <summary>
        /// All three sub-editors share one handler that opens the modal time delay dialog.
        /// </summary>
        public CommandEditor()
        {
            InitializeComponent();

            w_pressEditor.w_actionEditor.TimeModificationRequested += new EventHandler<Zalvazo.ActionBlockEditor.TimeModificationEventArgs>(Event_ActionEditor_TimeModificationRequested);
            w_repeatEditor.w_actionEditor.TimeModificationRequested += new EventHandler<Zalvazo.ActionBlockEditor.TimeModificationEventArgs>(Event_ActionEditor_TimeModificationRequested);
            w_releaseEditor.w_actionEditor.TimeModificationRequested += new EventHandler<Zalvazo.ActionBlockEditor.TimeModificationEventArgs>(Event_ActionEditor_TimeModificationRequested);
        }

        #endregion
        #region Binding Fixes

        /// <summary>
        /// Turning this off first forces simple mode and then hides the toggle, so the editor
        /// cannot be left in advanced mode with no way back.
        /// </summary>
        [Category("Command Editor"), Description("Allows the editor to swap between advanced and simple editing modes.")]
        public bool EnableAdvancedEditor
        {
            get { return m_enableAdvancedEditor; }
            set
            {
                m_enableAdvancedEditor = value;

                if (m_enableAdvancedEditor)
                {
                    w_advancedButtonGrid.Visibility = Visibility.Visible;
                }
                else
                {
                    IsAdvanced = false;
                    w_advancedButtonGrid.Visibility = Visibility.Collapsed;
                }
            }
        }
        [Category("Command Editor"), Description("When the editor is an advanced editor, this bool get/sets which mode is being displayed.")]
        public bool IsAdvanced
        {
            // Reads the press editor only; the setter keeps all three sub-editors on the same
            // value.
            get { return w_pressEditor.AdvancedEditor; }
            set
            {
                // A request for advanced mode is silently ignored while the advanced editor is
                // disabled; a request for simple mode is always applied.
                if (value && !EnableAdvancedEditor)
                    return;

                w_pressEditor.AdvancedEditor = value;
                w_repeatEditor.AdvancedEditor = value;
                w_releaseEditor.AdvancedEditor = value;

                // Simple mode hides the repeat and release editors, disables the record-delays
                // box, and keeps the press editor from collapsing, because it is the only block
                // left.
                if (false == value)
                {
                    w_releaseEditor.IsShown = false;
                    w_repeatEditor.IsShown = false;
                    w_recordDelaysCheckBox.IsEnabled = false;
                    w_pressEditor.IsCollapsible = false;
                }
                else
                {
                    w_releaseEditor.IsShown = true;
                    w_repeatEditor.IsShown = true;
                    w_recordDelaysCheckBox.IsEnabled = true;
                    w_pressEditor.IsCollapsible = true;
                }


                // Keeps the checkbox in step when the mode is set from code, then reapplies
                // strings because the sub-editor titles depend on the mode.
                w_advancedCheckBox.IsChecked = value;
                ApplyLocalizationStrings();
            }
        }
        [Category("Command Editor")]
        public bool RecordDelays
        {
            // The setter only ticks the checkbox; the sub-editors' RecordTimings, and so this
            // getter, change only when UpdateRecordDelays runs, as
            // Event_RecordDelays_CheckedChanged and OnApplyTemplate do.
            get { return w_pressEditor.w_actionEditor.RecordTimings; }
            set { w_recordDelaysCheckBox.IsChecked = value; }
        }
        [Category("Command Editor")]
        public Bitmap Image
        {
            get { return m_image; }
            set
            {
                // The stored bitmap is always this editor's own (a resized copy or a fresh default
                // icon), and callers read it only while handling Accepted, so it is freed here.
                if (null != m_image)
                    m_image.Dispose();

                m_image = value;

                if (null != m_image)
                {
                    // A non-null image is resized to the preferred size with aspect kept and
                    // transparency, so the stored bitmap is the resized copy, not the one passed
                    // in; every caller hands over a bitmap it no longer uses, so that one is freed.
                    m_image = ImageHelpers.Resize(m_image, Zalvazo.ProfileControl.ProfileOperations.PreferedBlastImageSize.Width, Zalvazo.ProfileControl.ProfileOperations.PreferedBlastImageSize.Height, ImageHelpers.ResizeFlags.MaintainAspectAndFill | ImageHelpers.ResizeFlags.MakeTransparent);
                    value.Dispose();

                }
                else
                {
                    // A null value, as from the delete button or the delete adorner, shows the
                    // default icon, so m_image is non-null once the setter has run.
                    m_image = Zalvazo.Branding.Mainstream.Properties.Resources.DefaultCommandIcon;
                }

                w_image.Source = ImageHelpers.ConvertToBitmapSource(m_image);

                m_imageUpdated = true;
            }
        }
        /// <summary>
        /// The value is dereferenced at once, so it must not be null. The icon is loaded before the
        /// mode flags, and both update flags are cleared last.
        /// </summary>
        public SaiNode.Schema.SD.Command Command
        {
            get { return m_command; }
            set
            {
                m_command = value;
                w_nameTextBox.Text = m_command.Name;

                Image = Zalvazo.ProfileControl.ProfileOperations.GetBitmapFromBlast(m_command.Icon);

                // The "as" cast gives null for a command that is not a CommandAction; the mode is
                // then whatever these helpers return for null.
                IsAdvanced = !Zalvazo.ProfileControl.CommandOperations.IsSimpleCommand(m_command as SaiNode.Schema.SD.CommandAction);
                RecordDelays = Zalvazo.ProfileControl.CommandOperations.IsTimedCommand(m_command as SaiNode.Schema.SD.CommandAction);

                // Runs before the loop reads the children, so the sub-editors receive the blocks
                // that are present after completion.
                Zalvazo.ProfileControl.ProfileOperations.CompleteCommand(m_command);

                for (int i = 0; i < m_command.NChildren; i++)
                {
                    // A child that is not an ActionBlock makes this cast throw; only null children
                    // are skipped.
                    SaiNode.Schema.SD.ActionBlock ab = (SaiNode.Schema.SD.ActionBlock)m_command.GetChild(i);

                    if (null != ab)
                    {
                        // Blocks of other types are ignored, and a later block of the same type
                        // replaces an earlier one in that sub-editor.
                        switch (ab.BlockType)
                        {
                            case SaiNode.Schema.SD.ActionBlock.EnumBlockType.Press:
                                w_pressEditor.w_actionEditor.ActionBlock = ab;
                                break;
                            case SaiNode.Schema.SD.ActionBlock.EnumBlockType.Repeat:
                                w_repeatEditor.w_actionEditor.ActionBlock = ab;
                                break;
                            case SaiNode.Schema.SD.ActionBlock.EnumBlockType.Release:
                                w_releaseEditor.w_actionEditor.ActionBlock = ab;
                                break;
                        }
                    }
                }

                // Cleared last because the Image assignment above always sets m_imageUpdated.
                m_imageUpdated = false;
                m_nameUpdated = false;
            }
        }

        #endregion
        #region Editor Getters

        public bool ImageUpdated
        {
            get { return m_imageUpdated; }
        }
        public bool NameUpdated
        {
            get { return m_nameUpdated; }
        }
        /// <summary>
        /// True if any of the three sub-editors reports a changed block; the non-short-circuit |
        /// evaluates all three.
        /// </summary>
        public bool CommandUpdated
        {
            get { return w_pressEditor.w_actionEditor.ActionBlockUpdated | w_repeatEditor.w_actionEditor.ActionBlockUpdated | w_releaseEditor.w_actionEditor.ActionBlockUpdated; }
        }

        #endregion
        #region Protected Interface

        /// <summary>
        /// Also called from the IsAdvanced setter, because the sub-editor titles depend on the
        /// mode.
        /// </summary>
        public void ApplyLocalizationStrings()
        {
            w_cancelButton.Content = Localize.Cancel.ToUpper();
            w_okButton.Content = Localize.OK.ToUpper();

            w_nameLabel.Content = Localize.Name.ToUpper();

            w_toolTipTitle.Content = Localize.About.ToUpper();

            w_okButton.ToolTip = Localize.CommandEditor_OK_ToolTip;
            w_cancelButton.ToolTip = Localize.CommandEditor_Cancel_ToolTip;
            w_pressEditor.ToolTip = Localize.CommandEditor_PressEditor_ToolTip;
            w_repeatEditor.ToolTip = Localize.CommandEditor_RepeatEditor_ToolTip;
            w_releaseEditor.ToolTip = Localize.CommandEditor_ReleaseEditor_ToolTip;
            w_advancedCheckBox.ToolTip = Localize.CommandEditor_SimpleAdvanced_ToolTip;
            w_recordDelaysCheckBox.ToolTip = Localize.CommandEditor_RecordDelays_ToolTip;
            w_imageRectangle.ToolTip =  Localize.CommandEditor_Image_ToolTip;
            w_nameTextBox.ToolTip = Localize.CommandEditor_Name_ToolTip;

            w_pressEditor.ApplyLocalizationStrings();
            w_repeatEditor.ApplyLocalizationStrings();
            w_releaseEditor.ApplyLocalizationStrings();


            w_modeLabel.Content = Localize.Mode.ToUpper();
            w_timingsLabel.Content = Localize.Timing.ToUpper();


            // In simple mode only the press editor is visible, so it is titled as the whole
            // command and the other two titles are left as they were.
            if (!IsAdvanced)
            {
                w_pressEditor.Title = Localize.Command.ToUpper();
            }
            else
            {
                w_pressEditor.Title = Localize.Press.ToUpper();
                w_repeatEditor.Title = Localize.Repeat.ToUpper();
                w_releaseEditor.Title = Localize.Release.ToUpper();
            }

            // The checkbox captions follow their checked state, so they are refreshed with the
            // rest.
            UpdateAdvancedCheckBoxContent();
            UpdateRecordDelaysCheckBoxContent();
        }

        #endregion
        #region Overrides

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Assigning the current value to itself runs the setter, which applies the toggle's
            // visibility now that the template parts exist.
            EnableAdvancedEditor = EnableAdvancedEditor;

            // Popups are disabled, but the ToolTip values stay set, because OnMouseMove reads them
            // into w_toolTipText.
            TurnOffToolTips(this);
            // Brings the sub-editors in line with the two checkboxes' current state.
            UpdateRecordDelays();
            UpdateAdvancedEditor();
        }
        /// <summary>
        /// Shows the nearest tooltip text for the element under the mouse in the side panel. For
        /// example, text inside the OK button has no tooltip of its own, so the walk up the tree
        /// reaches w_okButton and shows its OK tooltip.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);     

            FrameworkElement element = Mouse.DirectlyOver as FrameworkElement;

            if (null == element)
                return;

            if (m_previousToolTipElement == element)
                return;

            m_previousToolTipElement = element;

            // Cleared first, so an element with no tooltip anywhere above it leaves the panel
            // empty.
            w_toolTipText.Text = string.Empty;

            while (null != element)
            {
                if (null != element.ToolTip)
                {
                    w_toolTipText.Text = (string) element.ToolTip;
                    break;
                }

                // The walk ends at the root, or at the first parent that is not a
                // FrameworkElement.
                element = VisualTreeHelper.GetParent(element) as FrameworkElement;
            }
        }

        #endregion
        #region Private Interface

        /// <summary>
        /// Walks the logical tree recursively and disables popup tooltips on every FrameworkElement
        /// below parent, but not on parent itself.
        /// </summary>
        private void TurnOffToolTips(FrameworkElement parent)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is FrameworkElement)
                {
                    FrameworkElement child_element = child as FrameworkElement;

                    ToolTipService.SetIsEnabled(child_element, false);
                    TurnOffToolTips(child_element);
                }
            }
        }
        // UI affecting
        #region UI

        private void UpdateRecordDelays()
        {
            // Guards against running before the named sub-editors exist.
            if (null == w_pressEditor)
                return;

            UpdateRecordDelaysCheckBoxContent();

            // IsChecked is a bool?, so comparing with true treats an indeterminate (null) state as
            // unchecked.
            if (true == w_recordDelaysCheckBox.IsChecked && true == w_recordDelaysCheckBox.IsChecked)
            {
                w_pressEditor.w_actionEditor.RecordTimings = true;
                w_repeatEditor.w_actionEditor.RecordTimings = true;
                w_releaseEditor.w_actionEditor.RecordTimings = true;
            }
            else
            {
                w_pressEditor.w_actionEditor.RecordTimings = false;
                w_repeatEditor.w_actionEditor.RecordTimings = false;
                w_releaseEditor.w_actionEditor.RecordTimings = false;
            }
        }
        private void UpdateAdvancedEditor()
        {
            if (null == w_pressEditor)
                return;

            UpdateAdvancedCheckBoxContent();

            // A null (indeterminate) checkbox state counts as simple mode.
            IsAdvanced = (w_advancedCheckBox.IsChecked == true);
        }
        private void UpdateRecordDelaysCheckBoxContent()
        {
            if (true == w_recordDelaysCheckBox.IsChecked && true == w_recordDelaysCheckBox.IsChecked)
                w_recordDelaysCheckBox.Content = Localize.RecordDelays.ToUpper();
            else
                w_recordDelaysCheckBox.Content = Localize.NoDelays.ToUpper();
        }
        private void UpdateAdvancedCheckBoxContent()
        {
            if (true == w_advancedCheckBox.IsChecked && true == w_advancedCheckBox.IsChecked)
                w_advancedCheckBox.Content = Localize.Advanced.ToUpper();
            else
                w_advancedCheckBox.Content = Localize.Simple.ToUpper();
        }

        #endregion
        // Command editor
        #region Command

        private void UpdateCommandWithEditorValues()
        {
            // Only the name is written back here; the action blocks are re-attached by the OK
            // handler.
            if (null == m_command)
                return;

            // The comparison is case-sensitive, so renaming "Fire" to "fire" counts as a change
            // and sets m_nameUpdated.
            if (string.Compare(m_command.Name, w_nameTextBox.Text) != 0)
            {
                m_command.Name = w_nameTextBox.Text;
                m_nameUpdated = true;
            }
        }

        #endregion
        // Icon editor
        #region BrowseForIconImage

        private void BrowseForIconImage()
        {
            // Opens a file picker for PNG, BMP or JPG files, starting in the public pictures
            // folder.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = ""; // Default file name
            dlg.DefaultExt = ".png"; // Default file extension
            dlg.Filter = "PNG files (*.png)|*.png|Bitmap files (*.bmp)|*.bmp|JPG files (*.jpg)|*.jpg"; // Filter files by extension
            dlg.InitialDirectory = Folders.GetFolder(SafeNativeMethods.FolderID.PublicPictures);

            // Show open file dialog box
            bool result = dlg.ShowDialog().Value;

            // Process open file dialog box results
            if (result == true)
            {
                try
                {
                    // The Image setter resizes this bitmap into its own copy and disposes the one
                    // loaded here.
                    Image = new Bitmap(dlg.FileName);
                }
                catch (Exception)
                {
                    // A file that is not a readable image leaves the icon as it was.
                }
            }
        }

        #endregion
        #region IconDeleteAdorner

        /// <summary>
        /// Shows at most one adorner at a time. If the rectangle has no adorner layer, nothing is
        /// stored and a later mouse enter tries again.
        /// </summary>
        private void ShowImageDeleteAdorner()
        {
            if (null != m_deleteMeAdorner)
                return;
            if (null != m_adornedElement)
                return;

            m_deleteMeAdorner = ShowDeleteAdorner(w_imageRectangle);

            if (null == m_deleteMeAdorner)
                return;

            m_adornedElement = w_imageRectangle;

            // Both press and release are tracked, because the image is cleared only when a full
            // click happens on the adorner.
            m_deleteMeAdorner.MouseLeftButtonDown += new MouseButtonEventHandler(Event_DeleteMeAdorner_MouseLeftButtonDown);
            m_deleteMeAdorner.MouseLeftButtonUp += new MouseButtonEventHandler(Event_DeleteMeAdorner_MouseLeftButtonUp);
        }
        /// <summary>
        /// Detaches the handlers and clears both fields, so the next mouse enter can show a fresh
        /// adorner.
        /// </summary>
        private void RemoveImageDeleteAdorner()
        {
            if (null == m_deleteMeAdorner)
                return;
            if (null == m_adornedElement)
                return;

            RemoveAdorner(m_deleteMeAdorner, m_adornedElement);

            m_deleteMeAdorner.MouseLeftButtonDown -= Event_DeleteMeAdorner_MouseLeftButtonDown;
            m_deleteMeAdorner.MouseLeftButtonUp -= Event_DeleteMeAdorner_MouseLeftButtonUp;

            m_deleteMeAdorner = null;
            m_adornedElement = null;
        }



        /// <summary>
        /// Returns null when no adorner layer is found for the element; callers treat that as
        /// "nothing shown".
        /// </summary>
        private Adorner ShowDeleteAdorner(UIElement element)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(element);

            if (null == layer)
                return null;
            
            Adorner deleteAdorner = new DeleteMeAdorner(element);

            layer.Add(deleteAdorner);

            return deleteAdorner;
        }
        /// <summary>
        /// Removes only the given adorner instance and leaves any other adorners on the element in
        /// place.
        /// </summary>
        private void RemoveAdorner(Adorner adorner, UIElement element)
        {
            if (null == element)
                return;

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(element);

            if (null == layer)
                return;

            Adorner[] adorners = layer.GetAdorners(element);

            if (null == adorners)
                return;

            foreach (Adorner ad in layer.GetAdorners(element))
            {
                if (ad == adorner)
                {
                    layer.Remove(adorner);
                    break;
                }
            }
        }

        #endregion
        // Events
        #region Events

        private void SendAcceptedEvent()
        {
            // The name is written before Accepted is raised, so handlers see the new name and
            // NameUpdated.
            UpdateCommandWithEditorValues();

            if (null != Accepted)
            {
                Accepted(this, null);
            }
        }
        private void SendCanceledEvent()
        {
            if (null != Canceled)
            {
                Canceled(this, null);
            }
        }

        private void Event_OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Detaches every child block and marks it unsaved, so blocks that are not re-attached
            // below, such as repeat and release in simple mode, stay out of the command. m_command
            // must have been assigned.
            for (int i = m_command.NChildren - 1; i >= 0; --i)
            {
                SaiNode.Schema.SD.ActionBlock ab = m_command.GetChild(i) as SaiNode.Schema.SD.ActionBlock;

                if (null != ab)
                {
                    ab.Parent = null;
                    ab.Save = false;
                }
            }

            w_pressEditor.w_actionEditor.ActionBlock.Parent = m_command;

            if (IsAdvanced)
            {
                w_repeatEditor.w_actionEditor.ActionBlock.Parent = m_command;
                w_releaseEditor.w_actionEditor.ActionBlock.Parent = m_command;
            }
            
            SendAcceptedEvent();
        }
        /// <summary>
        /// In simple mode the repeat and release blocks are detached and marked unsaved; the press
        /// block and all advanced-mode blocks are left as they are.
        /// </summary>
        private void Event_CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (!IsAdvanced)
            {
                w_repeatEditor.w_actionEditor.ActionBlock.Parent = null;
                w_repeatEditor.w_actionEditor.ActionBlock.Save = false;

                w_releaseEditor.w_actionEditor.ActionBlock.Parent = null;
                w_releaseEditor.w_actionEditor.ActionBlock.Save = false;
            }
            SendCanceledEvent();
        }

        private void Event_DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            Image = null;
        }

        void Event_Drop(object sender, DragEventArgs e)
        {
            // Only file drops are handled; other dropped data is ignored.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                if (files.Length > 0)
                {
                    // Only the first dropped file is used.
                    try
                    {
                        Image = new Bitmap(files[0]);
                    }
                    catch (Exception)
                    {
                        // A file that is not a readable image leaves the icon as it was.
                    }
                }
            }
        }
        /// <summary>
        /// Offers a copy effect for file drops and refuses everything else.
        /// </summary>
        void Event_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effects = DragDropEffects.Copy;
            else
                e.Effects = DragDropEffects.None;
        }

        /// <summary>
        /// Bound to MouseLeftButtonDown in the XAML; marking it handled stops the
        /// press from reaching parent elements.
        /// </summary>
        void Event_Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BrowseForIconImage();
            e.Handled = true;
        }
        void Event_DeleteMeAdorner_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The image is cleared only when the matching press was on the adorner; the flag is
            // reset either way.
            if (m_deleteMeAdornerClickStart)
                Image = null;

            m_deleteMeAdornerClickStart = false;
            e.Handled = true;
        }
        void Event_DeleteMeAdorner_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_deleteMeAdornerClickStart = true;
            e.Handled = true;
        }

        void Event_Image_MouseEnter(object sender, MouseEventArgs e)
        {
            ShowImageDeleteAdorner();
        }
        void Event_Image_MouseLeave(object sender, MouseEventArgs e)
        {
            // The mouse leaves the rectangle when it moves onto the adorner; it stays shown then
            // so it can be clicked. No adorner was shown if there was no adorner layer on enter.
            if (null != m_deleteMeAdorner && !m_deleteMeAdorner.IsMouseDirectlyOver)
                RemoveImageDeleteAdorner();
        }

        void Event_RecordDelays_CheckedChanged(object sender, RoutedEventArgs e)
        {
            UpdateRecordDelays();
        }
        void Event_AdvancedEditor_CheckedChanged(object sender, RoutedEventArgs e)
        {
            UpdateAdvancedEditor();
        }

        /// <summary>
        /// Opens a modal time delay dialog, owned by the application's first window and centred on
        /// it, for the sub-editor that asked. A sender that is not an ActionBlockEditor is ignored.
        /// </summary>
        void Event_ActionEditor_TimeModificationRequested(object sender, Zalvazo.ActionBlockEditor.TimeModificationEventArgs e)
        {
            Zalvazo.ActionBlockEditor.ActionBlockEditor editor = sender as Zalvazo.ActionBlockEditor.ActionBlockEditor;
            
            if (null == editor)
                return;

            TimeDelayEditor time_editor = new TimeDelayEditor(editor, e);
            time_editor.Title = string.Empty;
            time_editor.FontFamily = FontFamily;
            time_editor.Owner = Application.Current.Windows[0];
            time_editor.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            time_editor.ShowInTaskbar = false;
            time_editor.Time = e.Time;

            time_editor.ShowDialog();
        }

        #endregion

        #endregion
    }
}
