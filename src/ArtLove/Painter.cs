/*
 * Holds one painter's record as string properties, filled either by hand or from an XML element.
 * The XElement constructor reads nine child elements by name, and any child that is absent leaves
 * its property null instead of stopping the load. The Information property goes the other way but
 * writes back only the title and data file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace ArtLove
{
    public class Painter
    {
        public string title { get; set; }
        public string dataFile { get; set; }
        public string image { get; set; }
        public string content { get; set; }
        public string content1 { get; set; }
        public string content2 { get; set; }
        public string dataImage { get; set; }
        public string listImage { get; set; }
        public string year { get; set; }

        public Painter()
        {
        }

        /// <summary>
        /// Each field has its own try block, so one absent element does not stop the ones after it
        /// from being read.
        /// </summary>
        public Painter(XElement xElement)
        {
            try
            {
                // XElement.Element returns null when no child has this name, and reading Value
                // from it then throws, which lands in the catch; a present but empty element gives
                // an empty string, not null.
                title = xElement.Element("TITLE").Value;
            }
            catch (Exception exception)
            {
                title = null;
            }

            try
            {
                dataFile = xElement.Element("DATA_FILE").Value;
            }
            catch (Exception exception)
            {
                dataFile = null;
            }
            
            try
            {
                image = xElement.Element("IMAGE").Value;
            }
            catch (Exception exception)
            {
                image = null;
            }
            
            try
            {
                content = xElement.Element("CONTENT").Value;
            }
            catch (Exception exception)
            {
                content = null;
            }

            try
            {
                content1 = xElement.Element("CONTENT1").Value;
            }
            catch (Exception exception)
            {
                content1 = null;
            }
            
            try
            {
                content2 = xElement.Element("CONTENT2").Value;
            }
            catch (Exception exception)
            {
                content2 = null;
            }

            try
            {
                dataImage = xElement.Element("DATA_IMAGE").Value;
            }
            catch (Exception exception)
            {
                dataImage = null;
            }

            try
            {
                listImage = xElement.Element("LIST_IMAGE").Value;
            }
            catch (Exception exception)
            {
                listImage = null;
            }

            try
            {
                year = xElement.Element("YEAR").Value;
            }
            catch (Exception exception)
            {
                year = null;
            }
        }
        
        public XElement Information
        {
            get
            {
                // The element names match those read by the constructor, so the output can be fed
                // back to it; the other seven properties then come back null.
                return new XElement("PAINTER",
			                new XElement("TITLE", title),
			                new XElement("DATA_FILE", dataFile)
		                     );
            }
        }
    }
}
