/*
 * Supplies the shared checks and conversions that a TypeConverter for some type T can forward to.
 * The Can methods accept string in either direction plus any type compatible with T. The Convert
 * methods do no parsing or formatting: they only pass through a value that already fits and
 * otherwise throw NotSupportedException. A string value therefore reaches the throw in ConvertFrom
 * unless T is string.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Microsoft.Silverlight.Testing.Controls
{
    /// <summary>
    /// Provides helpers for TypeConverter implementations.
    /// </summary>
    internal static class TypeConverters
    {
        /// <summary>
        /// Determines if a type converter can convert from one type to
        /// another.
        /// </summary>
        /// <typeparam name="T">Type to convert from/to.</typeparam>
        /// <param name="sourceType">Type the TypeConverter is being asked to
        /// convert from.</param>
        /// <returns>True if the TypeConverter can convert from the sourceType.
        /// False if it cannot.</returns>
        internal static bool CanConvertFrom<T>(Type sourceType)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            // Example with T as Thickness: string passes by the first test, Thickness by the
            // second, and int fails both, giving false.
            return sourceType == typeof(string) ||
                typeof(T).IsAssignableFrom(sourceType);
        }

        /// <summary>
        /// Performs a type conversion, assuming that it is supported (in this
        /// instance, string->Thickness or Thickness->string only).
        /// </summary>
        /// <typeparam name="T">Type being converted from/to.</typeparam>
        /// <param name="converter">TypeConverter instance performing the
        /// conversion on some value.</param>
        /// <param name="value">Value to convert.</param>
        /// <returns>The converted value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods",
            Justification="The value is validated or we expect an exception.")]
        internal static object ConvertFrom<T>(
            System.ComponentModel.TypeConverter converter, object value)
        {
            // The conversion isn't necessary if value is already a Thickness
            if (value is T)
            {
                // A value already of type T is returned as is; null never matches the is test, so
                // it falls through to the throw.
                return value;
            }

            // Unknown value type
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determines if a type converter can convert to one type from
        /// another.
        /// </summary>
        /// <typeparam name="T">Type to convert from/to.</typeparam>
        /// <param name="destinationType">Type the TypeConverter is being asked
        /// to convert to.</param>
        /// <returns>True if the TypeConverter can convert to the
        /// destinationType. False if it cannot.</returns>
        internal static bool CanConvertTo<T>(Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            // The direction is reversed from CanConvertFrom: the destination must accept a T, so
            // object or an interface that T implements also passes.
            return destinationType == typeof(string) ||
                destinationType.IsAssignableFrom(typeof(T));
        }

        /// <summary>
        /// Performs a type conversion, assuming that it is supported (in this
        /// instance, string->Thickness or Thickness->string only).
        /// </summary>
        /// <param name="converter">TypeConverter instance performing the
        /// conversion on some value.</param>
        /// <param name="value">Value to convert.</param>
        /// <param name="destinationType">Type being converted to.</param>
        /// <returns>The converted value.</returns>
        internal static object ConvertTo(
            System.ComponentModel.TypeConverter converter, object value, Type destinationType)
        {
            // This is checked first because the IsValueType and IsAssignableFrom calls below need
            // a non-null type.
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            // The conversion isn't necessary if destinationType is a type we
            // know nothing about - null
            if (value == null && !destinationType.IsValueType)
            {
                // Reached only for a null value with a reference-type destination; a null value
                // with a value-type destination such as int goes to the throw instead.
                return null;
            }

            // Let the type be assigned to the object if we can
            if (value != null && destinationType.IsAssignableFrom(value.GetType()))
            {
                // Example: a string value with destination object returns the same string; the
                // same value with destination int throws.
                return value;
            }

            // Unknown value type
            throw new NotSupportedException();
        }
    }
}
