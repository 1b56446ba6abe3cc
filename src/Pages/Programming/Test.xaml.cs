using System.Windows.Controls;

namespace Zalvazo.Branding.Mainstream.Pages.Programming
{
   /// <summary>
   /// Interaction logic for Test.xaml
   /// </summary>
   public partial class Test : UserControl
   {
      /// <summary>
      /// Layout-only page with DPI tabs and four mode controls.
      /// </summary>
      public Test()
      {
         InitializeComponent();
      }
   }
}
