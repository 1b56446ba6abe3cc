/*
 * Base class for a settings item view model. It provides a notifying Name, Apply and Reset
 * commands that subclasses assign, and abstract members for device availability, factory reset and
 * reloading values.
 */
using Zalvazo.WPF_ControlLib.MVVM;

namespace Zalvazo.Branding.Mainstream.ViewModels
{
   public abstract class SettingItemViewModelBase : BindableBase, ISettingItemViewModel
   {
      public abstract bool DeviceAvailable { get;}

      private string m_name;
      public string Name
      {
         get { return m_name; }
         protected set
         {
            if (m_name == value)
               return;
            m_name = value;
            OnPropertyChanged("Name");
         }
      }

      public DelegateCommand Apply { get; protected set; }

      public DelegateCommand Reset { get; protected set; }

      /// <summary>
      /// Apply and Reset must be assigned before this is called; otherwise a NullReferenceException
      /// is thrown.
      /// </summary>
      public void RaiseCanExecuteOnCommands()
      {
         Apply.RaiseCanExecuteChanged();
         Reset.RaiseCanExecuteChanged();
      }

      public abstract void ResetToFactoryDefaults();

      public abstract void GetLatestValues();
   }
}
