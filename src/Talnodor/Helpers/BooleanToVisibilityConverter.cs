/*
 * Maps a boolean binding value to Visible or Collapsed for the view, and a Visibility back to a
 * boolean. An optional string parameter flips the result in both directions. Convert and
 * ConvertBack keep no state and do not use the target type or culture.
 */
using System;
using System.Windows.Data;

namespace Talnodor.Helpers
{
    /// <summary>
    /// Represents a converter that converts between types of Boolean and
    /// System.Windows.Visibility.
    /// </summary>
    public sealed class BooleanToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid
        /// null value is used.</returns>
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a boolean, null included, counts as false and so yields
            // Collapsed unless inverted.
            bool flag = false;
            if (value is bool)
            {
                flag = (bool)value;
            }
            else if (value is Boolean?)
            {
                Boolean? nullable = (Boolean?)value;
                flag = nullable.HasValue ? nullable.Value : false;
            }
            // The parameter must be a string holding true or false in any letter case; another
            // string makes bool.Parse throw, and a non-string parameter fails the cast. Example:
            // value true with parameter True gives Collapsed.
            if ((parameter != null) && bool.Parse((string)parameter))
            {
                flag = !flag;
            }
            if (flag)
            {
                return System.Windows.Visibility.Visible;
            }
            else
            {
                return System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid
        /// null value is used.</returns>
        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            bool flag = ((value is System.Windows.Visibility) && (((System.Windows.Visibility)value) == System.Windows.Visibility.Visible));
            // Here the parameter is read through ToString, so a boxed boolean also works, unlike
            // in Convert.
            if ((parameter != null) && bool.Parse(parameter.ToString()))
            {
                flag = !flag;
            }
            return flag;
        }
    }
}
