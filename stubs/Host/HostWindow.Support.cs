// Stand-in for the host program: fills the view's Support tab with a support link opened through
// the plug-in's SupportViewModelBase and ZalvazoUrlLauncher. The link is this program's own folder.
using System;
using System.Windows.Controls;
using Zalvazo.Branding.Mainstream;
using Zalvazo.Branding.Mainstream.Services.UrlLauncher;
using Zalvazo.Branding.Mainstream.ViewModels;

namespace Host
{
    public class SupportViewModel : SupportViewModelBase
    {
        public SupportViewModel() : base(new ZalvazoUrlLauncher()) { }
    }

    public partial class HostWindow
    {
        private static void FillSupportPage(Mainstream view)
        {
            SupportViewModel support = new SupportViewModel();
            foreach (TabItem tab in view.Navigation.Items)
            {
                if ((tab.Header as string) == "Support")
                    tab.Content = new Button { Content = "Support", Command = support.LaunchUrlCommand, CommandParameter = new Uri(AppContext.BaseDirectory).AbsoluteUri };
            }
        }
    }
}
