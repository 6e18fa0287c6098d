/*
 * Lets a set of toggle buttons share one enum property. Each button's converter parameter names an
 * enum member. Convert reports whether the bound value is that member, and ConvertBack writes that
 * member back when the button is checked.
 */
namespace UI
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class BoolToEnumConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string parameterString = parameter as string;
            if (parameterString == null)
                return DependencyProperty.UnsetValue;

            if (Enum.IsDefined(value.GetType(), value) == false)
                return DependencyProperty.UnsetValue;

            // Compares the underlying integers, so a value of B gives true for parameter "B" and
            // false for any other member name.
            return ((int)System.Enum.Parse(value.GetType(), parameterString) == (int)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string parameterString = parameter as string;
            if (parameterString == null)
                return DependencyProperty.UnsetValue;

            // Also runs when a button is unchecked; that button's member is not written back.
            if (value is bool && !(bool)value)
                return Binding.DoNothing;

            return Enum.Parse(targetType, parameterString);
        }

        #endregion
    }


}
