/*
 * Shows a folder, or a shortcut to one, as a clickable tile with a name label and an image, and
 * raises a bubbling Click routed event. A left press sets a flag, leaving the tile clears it, and
 * a release raises Click only while the flag is still set. A press that starts outside the tile,
 * or a drag that leaves it, therefore never counts as a click. ResolvedPath reads the shortcut's
 * target each time it is asked for.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using Pr0fileEditorForms;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// Interaction logic for directoryitem.xaml
    /// </summary>
    public partial class DirectoryItem : UserControl
    {
        /// <summary>
        /// Set on left press and cleared on release or mouse leave, so Click fires only for a press
        /// and release that both happen over this tile.
        /// </summary>
        private bool m_clickedIncontrol = false;

        /// <summary>
        /// One args object is reused for every Click this tile raises.
        /// </summary>
        private RoutedEventArgs m_clickEventArgs = new RoutedEventArgs( ClickEvent );
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            "Click", RoutingStrategy.Bubble, typeof( RoutedEventHandler ), typeof( DirectoryItem ) );

        public DirectoryItem()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A tile for a folder or for a shortcut (.lnk) to one, named after the file.
        /// </summary>
        public DirectoryItem( string path ) : this()
        {
            Path = path;
            // A shortcut "Work.lnk" shows as "Work", but a folder "a.b" keeps "a.b" because
            // GetFileName keeps any extension.
            DisplayName = IsShortcut ? System.IO.Path.GetFileNameWithoutExtension( path ) : System.IO.Path.GetFileName( path );
            // Only shortcuts get an image here; for plain folders the image is left as it is.
            if ( IsShortcut )
                Image = Zalvazo.Helpers.ImageHelpers.ConvertToBitmapSource( Components.ProfileExplorer.Resource.FolderShortcut );
        }

        public event RoutedEventHandler Click
        {
            add { AddHandler( ClickEvent, value ); }
            remove { RemoveHandler( ClickEvent, value ); }
        }

        [System.ComponentModel.CategoryAttribute( "Directory" )]
        public string DisplayName
        {
            get { return (string)w_name.Content; }
            set { w_name.Content = value; }
        }

        [System.ComponentModel.CategoryAttribute( "Directory" )]
        public string Path
        {
            get;
            set;
        }

        /// <summary>
        /// The folder a shortcut points to, otherwise Path.
        /// </summary>
        public string ResolvedPath
        {
            // The shortcut file is read on every access, so the result follows the current target.
            get { return IsShortcut ? Zalvazo.File.Shortcut.GetShortcutInformation( Path ).TargetPath : Path; }
        }

        private bool IsShortcut
        {
            // The comparison ignores case, so ".LNK" also counts; a null Path has no extension and
            // is not a shortcut.
            get { return string.Equals( System.IO.Path.GetExtension( Path ), ".lnk", System.StringComparison.OrdinalIgnoreCase ); }
        }

        [System.ComponentModel.CategoryAttribute( "Directory" )]
        public ImageSource Image
        {
            get { return w_image.Source; }
            set { w_image.Source = value; }
        }

        protected override void OnMouseLeftButtonDown( MouseButtonEventArgs e )
        {
            base.OnMouseLeftButtonDown( e );
            m_clickedIncontrol = true;
        }

        protected override void OnMouseLeftButtonUp( MouseButtonEventArgs e )
        {
            base.OnMouseLeftButtonUp( e );
            if ( m_clickedIncontrol )
            {
                m_clickedIncontrol = false;
                // The flag is reset before raising, so one press raises Click at most once.
                this.RaiseEvent( m_clickEventArgs );
            }
        }

        protected override void OnMouseLeave( MouseEventArgs e )
        {
            base.OnMouseLeave( e );
            // Leaving cancels the pending click, so releasing after coming back raises nothing.
            m_clickedIncontrol = false;
        }
    }
}
