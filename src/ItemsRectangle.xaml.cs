/*
 * Code-behind for a user control with no logic of its own; the constructor only loads its XAML
 * content.
 */
namespace Zalvazo.Branding.Mainstream
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ItemsRectangle.xaml
    /// </summary>
    public partial class ItemsRectangle : UserControl
    {
        public ItemsRectangle()
        {
            InitializeComponent();
        }

    }

}
