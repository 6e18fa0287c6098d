/*
 * Binds a nullable value-type property to text. Null shows as an empty string and any other value
 * as its ToString text. Edits are parsed back to T.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace UI
{
    public class VCNullable<T> : IValueConverter where T : struct
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing to T? accepts both a boxed T and null.
            T? tVal = (T?)value;

            if (tVal.HasValue)
            {
                return tVal.Value.ToString();
            }
            else
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            string str = value as string;
            if (!string.IsNullOrWhiteSpace(str))
            {
                T temp = default(T);
                // temp starts as default(T) and is returned only when Common.TryParse reports
                // success.
                if (Common.TryParse(str, ref temp))
                {
                    return temp;
                }

            }
            // Blank text clears the property to null; UnsetValue leaves the source unchanged, so
            // unparsable text never clears it.
            return string.IsNullOrWhiteSpace(str) ? null : DependencyProperty.UnsetValue;
        }
    }
}
