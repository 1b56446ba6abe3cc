/*
 * View model for the settings page. It holds a list of setting items; ReloadAllItems asks each
 * item to refresh its values. One command resets every item to factory defaults and then saves to
 * the hardware once. The other opens main.cpl through the shell.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Zalvazo.Branding.Mainstream.Services.Settings;
using Zalvazo.WPF_ControlLib.MVVM;

namespace Zalvazo.Branding.Mainstream.ViewModels
{
   public class SettingViewModel : ViewModelBase
   {
      private readonly ISettingsAccess m_settingsAccess;

      /// <summary>
      /// This path gives an empty item list and a HidSettingAccess that creates and initializes its
      /// own hardware service.
      /// </summary>
      public SettingViewModel()
         : this(new List<ISettingItemViewModel>(), new HidSettingAccess())
      {
         Debug.WriteLine("Settings: No setting items have been created; Assuming doing design work");
      }

      public SettingViewModel(List<ISettingItemViewModel> settingList, ISettingsAccess settings)
      {
         SettingList = settingList;
         m_settingsAccess = settings;

         ResetToFactoryDefaults = new DelegateCommand(a => Command_ResetToFactoryDefaults());
         // UseShellExecute is needed so the shell opens the .cpl file by its file association
         // instead of running it as an executable.
         LoadWindowSettings = new DelegateCommand(a => Process.Start(new ProcessStartInfo("main.cpl") { UseShellExecute = true }));
      }

      public List<ISettingItemViewModel> SettingList { get; private set; }

      public DelegateCommand ResetToFactoryDefaults { get; private set; }
      public DelegateCommand LoadWindowSettings { get; private set; }

      public void ReloadAllItems()
      {
         foreach (ISettingItemViewModel settingItem in SettingList)
         {
            settingItem.GetLatestValues();
         }
      }

      #region commands
      private void Command_ResetToFactoryDefaults()
      {
         foreach (ISettingItemViewModel settingItem in SettingList)
         {
            settingItem.ResetToFactoryDefaults();
         }
         // The save runs once, after every item has been reset.
         m_settingsAccess.SaveCurrentHardware();
      }
      #endregion
   }
}
