/*
 * Bindable holder for a current DPI value, a multiplied DPI value and a mode. Each setter raises a
 * notification only when the new value differs. Changes made inside a held ObservableDpiValue are
 * announced by that object and not by this container.
 */
using Zalvazo.WPF_ControlLib.MVVM;

namespace Zalvazo.Branding.Mainstream.Models.Device
{
   public class MultipliedDpiValueContainer : BindableBase
   {
      private ObservableDpiValue m_currentDpiValue;
      public ObservableDpiValue CurrentDpiValue
      {
         get { return m_currentDpiValue; }
         set
         {
            if (m_currentDpiValue == value)
               return;
            m_currentDpiValue = value;
            OnPropertyChanged("CurrentDpiValue");
         }
      }

      private ObservableDpiValue m_multipliedDpiValue;
      public ObservableDpiValue MultipliedDpiValue
      {
         get { return m_multipliedDpiValue; }
         set
         {
            if (m_multipliedDpiValue == value)
               return;
            m_multipliedDpiValue = value;
            OnPropertyChanged("MultipliedDpiValue");
         }
      }

      private ushort m_mode;
      public ushort Mode
      {
         get { return m_mode; }
         set
         {
            if (m_mode == value)
               return;
            m_mode = value;
            OnPropertyChanged("Mode");
         }
      }

      /// <summary>
      /// The defaults are two unlinked 500 by 500 values and mode 1.
      /// </summary>
      public MultipliedDpiValueContainer() : this(new ObservableDpiValue(), new ObservableDpiValue(), 1) { }

      /// <summary>
      /// Fields are written directly, so construction raises no notifications.
      /// </summary>
      public MultipliedDpiValueContainer(ObservableDpiValue currentDpiValue, ObservableDpiValue multipliedDpiValue, ushort mode)
      {
         m_currentDpiValue = currentDpiValue;
         m_multipliedDpiValue = multipliedDpiValue;
         m_mode = mode;
      }
   }

}
