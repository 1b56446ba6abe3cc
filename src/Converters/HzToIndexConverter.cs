/*
 * Converts between four fixed frequencies and list indexes in both directions: 125, 250, 500 and
 * 1000 map to 0, 1, 2 and 3. Any other number, or an input that cannot be turned into a ushort,
 * gives DependencyProperty.UnsetValue in place of a result.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Zalvazo.Branding.Mainstream.Converters
{
   public class HzToIndexConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         try
         {
            // Numbers out of ushort range throw and land in the catch. A string such as "500"
            // parses and gives 2.
            ushort hz = System.Convert.ToUInt16(value);
            switch (hz)
            {
               case 125:
                  return 0;

               case 250:
                  return 1;

               case 500:
                  return 2;

               case 1000:
                  return 3;

               default:
                  return DependencyProperty.UnsetValue;     // No Values should == error
            }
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
            // A null value converts to 0 here, so ConvertBack(null) yields 125. The results are
            // boxed ints, not ushorts.
            ushort index = System.Convert.ToUInt16(value);
            switch (index)
            {
               case 0:
                  return 125;

               case 1:
                  return 250;

               case 2:
                  return 500;

               case 3:
                  return 1000;

               default:
                  return DependencyProperty.UnsetValue;     // No Values should == error
            }
         }
         catch
         {
            return DependencyProperty.UnsetValue;           // No Values should == error
         }
      }
   }
}
