/*
 * Holds one picture's name, date, description and image file name as settable strings. The null
 * rules in the property comments are not checked anywhere here, so every property starts null and
 * accepts null.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArtLove
{
    public class Picture
    {
        /// <summary>
        /// Не может быть null.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Может быть null.
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// Может быть null.
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// Не может быть null.
        /// Пример: "Renuar_1.jpg"
        /// </summary>
        public string FileName { get; set; }
    }
}
