using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Zalvazo.Branding.Mainstream.Converters
{
   /// <summary>
   /// Converts a lift height slice index into a bottom margin, using the converter parameter as the size of one slice.
   /// </summary>
   public class LiftHeightMarginConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         try
         {
            // Example: slice 3 with parameter 12 gives a bottom margin of 36.
            var curSlice = System.Convert.ToDouble(value);
            var sliceSize = System.Convert.ToDouble(parameter);
            return new Thickness(0, 0, 0, curSlice * sliceSize);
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
