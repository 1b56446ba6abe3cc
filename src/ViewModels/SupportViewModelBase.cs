/*
 * Base view model that exposes a command for opening a support URL passed as the command
 * parameter. The URL opens only if the launcher reports that it exists; otherwise a connection
 * message is shown.
 */
using System;
using Zalvazo.Branding.Mainstream.Services.UrlLauncher;
using Zalvazo.WPF_ControlLib.MVVM;

namespace Zalvazo.Branding.Mainstream.ViewModels
{
   public abstract class SupportViewModelBase : ViewModelBase
   {
      private readonly IUrlLauncher m_launcher;

      protected SupportViewModelBase(IUrlLauncher launcher)
      {
         m_launcher = launcher;
         LaunchUrlCommand = new DelegateCommand<string>(Command_LaunchUrl);
      }

      public DelegateCommand<string> LaunchUrlCommand { get; private set; }

      private void Command_LaunchUrl(string supportUrl)
      {
         // new Uri throws on a null or malformed string before either branch runs.
         if (m_launcher.Exists(new Uri(supportUrl)))
         {
            m_launcher.Launch(new Uri(supportUrl));
         }
         else
         {
            MessageBox.Show("Connection Timed Out", "Unable to connect to the server. Ensure connection to the internet is available.", System.Windows.Visibility.Collapsed);
         }
      }
   }
}
