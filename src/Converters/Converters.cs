/*
 * Three WPF binding converters for overlay buttons, each working on a numeric id held in a ushort.
 * The first turns "does the assigned id equal this button's id" into a checked state and back. The
 * second shows the bound value as text, and the third turns the same id match into an opacity.
 * Each Convert catches conversion errors, writes an indented debug line and returns
 * DependencyProperty.UnsetValue, so the binding uses its fallback instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Zalvazo.Branding.Mainstream.Converters
{
    // Helper class for implementing special button behaviors - editable overlay buttons
    public class UShortValueComparerConverter: IValueConverter
    {
        #region IValueConverter Members

        // Convert an assigned button id to a bool based on current configuration
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // System.Convert.ToUInt16 throws for text that is not a number and for values outside
            // 0..65535, for example -1 or 70000; the catch below handles both.
            try
            {
                ushort assignedId = System.Convert.ToUInt16(value);
                ushort buttonId = System.Convert.ToUInt16(parameter);

                // The parameter is usually the button's id given in markup, for example 3; an
                // assigned id of 3 yields true and any other id yields false.
                return assignedId == buttonId;
            }
            catch
            {
                Debug.Indent();
                Debug.WriteLine("UShortValueComparerConverter.Convert: Error");
                Debug.Unindent();
            }

            // Reached only after an exception, so the binding falls back rather than showing an
            // unchecked state.
            return DependencyProperty.UnsetValue;
        }

        // Convert the Overlay button state back to an assigned button id
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                bool isChecked = System.Convert.ToBoolean(value);
                ushort buttonId = System.Convert.ToUInt16(parameter);

                // Only a checked button writes its id back; an unchecked one returns UnsetValue,
                // so unchecking one button never clears the id that another button has just set.
                if (isChecked)
                    return buttonId;
            }
            catch
            {
                Debug.Indent();
                Debug.WriteLine("UShortValueComparerConverter.ConvertBack: Error");
                Debug.Unindent();
            }

            return DependencyProperty.UnsetValue;
        }
        #endregion
    }

    // Helper class for implementing editable overlay buttons
    public class UShortToHzString : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value makes ToString throw, which the catch turns into UnsetValue;
                // otherwise a ushort of 60 becomes "60".
                return value.ToString();
            }
            catch
            {
                Debug.Indent();
                Debug.WriteLine("UShortToHzString.Convert: Error");
                Debug.Unindent();
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: a two-way binding on this converter would throw when the target
            // changes.
            throw new NotSupportedException();
        }
        #endregion
    }

    // Helper class for implementing editable overlay buttons
    public class UShortEqualityToOpacityConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // An id that cannot be converted skips the comparison and yields UnsetValue, not
                // 0.0.
                ushort assignedId = System.Convert.ToUInt16(value);
                ushort buttonId = System.Convert.ToUInt16(parameter);

                // Returns a double 1.0 or 0.0, as Opacity takes; matching id is fully opaque, any
                // other id fully transparent.
                return assignedId == buttonId ? 1.0 : 0.0;
            }
            catch
            {
                Debug.Indent();
                Debug.WriteLine("UShortEqualityToOpacityConverter.Convert: Error");
                Debug.Unindent();
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
