/*
 * Returns opacity 1.0 when the bound ushort equals the converter parameter and 0.0 otherwise.
 * ConvertBack turns an opacity of 1.0 back into that parameter; any other opacity gives
 * UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Zalvazo.Branding.Mainstream.Converters
{
   public class UShortComparerToOpacityConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         try
         {
            var selectedValue = System.Convert.ToUInt16(value);
            var compareToValue = System.Convert.ToUInt16(parameter);
            // Example: a value of 3 with the parameter "3" gives 1.0, and with the parameter "2"
            // gives 0.0.
            return selectedValue == compareToValue ? 1.0 : 0.0;
         }
         catch
         {
            return DependencyProperty.UnsetValue;        // No Values should == error
         }
      }
      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         try
         {
            var opacity = System.Convert.ToDouble(value);
            var compareToValue = System.Convert.ToUInt16(parameter);

            // The tolerance lets a value near 1.0 count as 1.0, for example 0.99995.
            if (Math.Abs(opacity - 1.0) < 0.0001)
            {
               return compareToValue;
            }
            else
            {
               return DependencyProperty.UnsetValue;
            }
         }
         catch
         {
            return DependencyProperty.UnsetValue;        // No Values should == error
         }
      }
   }
}
