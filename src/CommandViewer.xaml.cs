using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Pr0fileEditorForms.Structures.Missing_Features;
using Zalvazo.GroupedCommands;
using Zalvazo.Helpers;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    ///     Interaction logic for CommandViewer.xaml
    /// </summary>
    public partial class CommandViewer : UserControl, IDisposable
    {
        #region EventHandler

        /// <summary>
        /// Raised on a left-button release only when the press started on this viewer and no drag
        /// has run since.
        /// </summary>
        public event EventHandler Click;

        #endregion

        #region Data Members

        /// <summary>
        /// Static, so a change to IconSize resizes every live viewer; each viewer must unsubscribe
        /// in Dispose or it stays reachable.
        /// </summary>
        private static event EventHandler IconSizeChanged;
        private static double s_iconSize = 56; //IconSize = 56px,
        private bool m_leftMouseButtonDown;
        private CommandData m_data;

        #endregion

        #region Constructors

        public CommandViewer()
        {
            InitializeComponent();
            IconSizeChanged += Event_IconSizeChanged;
        }

        #endregion

        #region Static Properties

        public static double IconSize
        {
            get { return (s_iconSize); }

            set
            {
                if (s_iconSize == value)
                {
                    return;
                }

                s_iconSize = value;
                if (IconSizeChanged != null)
                {
                    // We don't use the arguments, so don't even make one.
                    IconSizeChanged(null, null);
                }
            }
        }

        #endregion

        #region Public Properties

        public CommandData Command
        {
            set
            {
                if (m_data != null)
                {
                    m_data.DataChanged -= Event_CommandData_Changed;
                    m_data.Dispose();
                }
                // The viewer keeps its own clone and disposes it later, so the caller's instance
                // is never changed or disposed here.
                m_data = (value != null) ? value.Clone() : null;

                // A null value or a null clone clears the icon and leaves the viewer without a
                // change subscription.
                if (m_data == null)
                {
                    w_icon.Source = null;
                    return;
                }

                UpdateCommandData();
                m_data.DataChanged += Event_CommandData_Changed;
            }
            get { return (m_data); }
        }

        #endregion

        #region IDisposable Methods

        public void Dispose()
        {
            if (m_data != null)
            {
                m_data.Dispose();
                m_data = null;
            }

            // Without this the static event would keep this viewer alive and keep calling UpdateUi
            // on it.
            IconSizeChanged -= Event_IconSizeChanged;
        }

        #endregion

        #region Protected Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            UpdateUi();
        }

        #endregion

        #region Overridden Methods

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            m_leftMouseButtonDown = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            if (!m_leftMouseButtonDown)
            {
                return;
            }

            m_leftMouseButtonDown = false;

            // Pass the Click event along.
            if (Click != null)
            {
                Click(this, null);
            }
        }

        /// <summary>
        ///     Drag and drop a command from the CommandList onto a page in the Honeycomb and initiate the drop.  
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // A press released outside the viewer leaves the flag set, so it only counts while
            // the button is still held.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                m_leftMouseButtonDown = false;
            }

            // Without command data there is nothing to drag.
            if (!m_leftMouseButtonDown || m_data == null)
            {
                return;
            }

            // The payload is this viewer's own clone of the command data.
            var data = new DataObject(m_data);

            try
            {
                // The preview is hidden in finally, so it is removed even when DoDragDrop throws.
                Mainstream.ShowDragDrop(w_icon.Source);
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
            }
            catch (Exception)
            {
                // Swallow the exception.
                // If you drag and drop really fast, the DoDragDrop statement when dropped (over another app) 
                // will blow up with a "Drag/Drop Currently in Progress" exception, so we swallow the exception.
            }
            finally
            {
                Mainstream.HideDragDrop();
                e.Handled = true;
            }

            // Cleared after the drag so that the button release does not raise Click.
            m_leftMouseButtonDown = false;
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);

            // A right click cancels any pending left click or drag.
            m_leftMouseButtonDown = false;
            if (ContextMenu != null)
            {
                // The menu gets the command through Tag, because a shared menu cannot tell which
                // viewer opened it.
                ContextMenu.Tag = m_data;
                ContextMenu.IsOpen = true;
                e.Handled = true;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Example: an icon size of 56 gives a 64.4 background, a 72 grid and stack, and an 8pt
        /// font; the font never drops below 8.
        /// </summary>
        private void UpdateUi()
        {
            double width = IconSize;
            w_icon.Width = width;
            w_icon.Height = width;

            // These constants scale the background relative to the icon.
            w_background.Width = width * 1.15;
            w_background.Height = w_background.Width;

            // These constants scale the icon grid relative to the icon.
            w_iconGrid.Width = width * 1.2857;
            w_iconGrid.Height = w_iconGrid.Width;
            w_stack.Width = w_iconGrid.Width;

            // This forces the font to scale with the icon.
            double fontSize = width / 7;
            if (fontSize <= 8)
            {
                w_name.FontSize = 8;
            }
            else
            {
                w_name.FontSize = fontSize;
            }
        }

        private void UpdateCommandData()
        {
            if (m_data == null)
            {
                w_icon.Source = null;
                return;
            }

            ToolTip_Command toolTip = new ToolTip_Command();
            // Only a custom image goes on the tooltip; the default icon is shown on the tile only.
            if (m_data.Image == null)
            {
                w_icon.Source = ImageHelpers.ConvertToBitmapSource(Properties.Resources.DefaultCommandIcon);

                // For some reason, it likes to stomp over the default command icon, so we have to clone it to avoid this.
                m_data.Image = (System.Drawing.Bitmap)Properties.Resources.DefaultCommandIcon.Clone();
            }
            else
            {
                w_icon.Source = ImageHelpers.ConvertToBitmapSource(m_data.Image);
                toolTip.ImageSource = w_icon.Source;
            }
            w_name.Text = m_data.Name;

            // Setup the tooltip
            toolTip.Title = m_data.Name;
            toolTip.Description = m_data.Description;

            ToolTip tooltipControl = new ToolTip();
            tooltipControl.Content = toolTip;
            // Throws if the style resource is missing, because a null lookup fails the cast to
            // Style only when a non-Style value is found; a missing key gives a null style.
            tooltipControl.Style = (Style)Resources["ToolTip_Style1"];
            ToolTip = tooltipControl;
        }

        private void Event_IconSizeChanged(object sender, EventArgs e)
        {
            UpdateUi();
        }

        private void Event_CommandData_Changed(object sender, EventArgs e)
        {
            UpdateCommandData();
            UpdateUi();
        }

        #endregion
    }
}
