using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Resources;
using System.Windows;
using System.Xml.Linq;
using System.IO.IsolatedStorage;
using System.IO;


namespace ArtLove
{
    public class PainterList : List<Painter>
    {
        /// <summary>
        /// Replaces the list's contents with one Painter per PAINTER element anywhere in the
        /// bundled XML resource.
        /// </summary>
        public void Load(string strXMLFile)
        {
                 // The path is relative to the app package; a missing resource gives null and the
                 // next line throws.
                 StreamResourceInfo resource = App.GetResourceStream(new Uri(strXMLFile, UriKind.Relative));


                 StreamReader sr = new StreamReader(resource.Stream);

                    var xdoc = XDocument.Load(sr);
                    var painters =
                        from s in xdoc.Descendants("PAINTER")
                        select new Painter (s);
                    this.Clear();
                    this.AddRange(painters);

                    sr.Close();

        }
        public void Save(string strXMLFile)
        {
            try
            {
                // Wraps every painter's Information under one root element named PAINTER.
                XElement painters = new XElement("PAINTER",
                    from p in this
                    select p.Information
                    );
                
                // FileMode.Truncate needs the file to exist already and empties it first; a failure
                // here or in saving is shown to the user as a message, not thrown.
                using (IsolatedStorageFileStream fs = new IsolatedStorageFileStream(strXMLFile, FileMode.Truncate, IsolatedStorageFile.GetUserStoreForApplication()))
                {
                    painters.Save(fs);
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }
    }
}
