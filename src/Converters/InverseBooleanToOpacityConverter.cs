using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Zalvazo.Branding.Mainstream.Converters
{
   public class InverseBooleanToOpacityConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         try
         {
            // True gives 0.0, meaning hidden; false gives 1.0. The result is a boxed double, as
            // Opacity takes.
            return System.Convert.ToBoolean(value) ? 0.0 : 1.0;
         }
         catch
         {
            return DependencyProperty.UnsetValue;        // No Values should == error
         }
      }
      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         throw new NotSupportedException();
      }
   }
}
