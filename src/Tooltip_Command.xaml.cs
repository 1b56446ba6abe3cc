/*
 * Shows a tooltip with a title, a description and an optional image. Its properties are write-only
 * and push their values straight into the named elements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// User interface for ToolTip_Command
    /// </summary>
    public partial class ToolTip_Command : UserControl
    {
        public ToolTip_Command()
        {
            InitializeComponent();

            // The image stays hidden until a non-null source is set.
            this.w_image.Visibility = System.Windows.Visibility.Hidden;
        }

        public string Title
        {
            set { w_title.Text = value; }
        }

        public string Description
        {
            set { w_description.Text = value; }
        }

        public ImageSource ImageSource
        {
            set
            { 
                w_image.Source = value;
                
                // Hidden, unlike Collapsed, keeps the image's layout space, so the text does not
                // shift when the image comes and goes.
                if( value == null )
                {
                    w_image.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    w_image.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }
    }
}
