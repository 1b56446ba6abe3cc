/*
 * Code-behind for an empty user control whose constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Zalvazo.CustomArgs;
using Zalvazo.Helpers;

namespace Zalvazo.Branding.Mainstream
{
    public partial class BlankPage : UserControl
    {
        public BlankPage()
        {
            InitializeComponent();
        }
        
    }
}
