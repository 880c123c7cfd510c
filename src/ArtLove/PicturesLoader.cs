/*
 * Turns a painter's list of image file names into Picture entries for the gallery, after forcing a
 * garbage collection to free earlier images. Each name is trimmed. Its display name is the part
 * before the last dot, cut to 10 characters, and its FileName points to the matching "_1.jpg" file
 * under Data/Pictures and the given directory.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ArtLove;
using System.Collections.ObjectModel;

namespace ArtLove
{
    public class PicturesLoader
    {
        public static IEnumerable<Picture> LoadPicturesFromStorage(string directory, string[] imageNames)
        {
            var pictures = new ObservableCollection<Picture>();
            try
            {
                PictureViewer.PicturePage.releaseRAM();
                foreach (string imageName in imageNames)
                {
                    string nameWithoutExt = "";
                    Application.GetResourceStream(new Uri("Data/Pictures/" + directory + "/" + imageName.Trim(), UriKind.Relative))?.Stream.Dispose();
                    var picture = new Picture();
                    try
                    {
                        // Example: " Starry Night.jpg" gives nameWithoutExt "Starry Night", Name
                        // "Starry Nig" and a FileName ending "Starry Night_1.jpg". A name with no
                        // dot makes Substring throw, so Name becomes "Unknow" and nameWithoutExt
                        // stays empty.
                        nameWithoutExt = imageName.Trim().Substring(0, imageName.Trim().LastIndexOf("."));
                        string name = nameWithoutExt;
                        if (name.Length > 10)
                        {
                            name = name.Substring(0, 10);
                        }
                        picture.Name = name;
                    }
                    catch (Exception)
                    {
                        picture.Name = "Unknow";
                    }
                    picture.FileName = "/Data/Pictures/" + directory + "/" + nameWithoutExt + "_1.jpg";
                    pictures.Add(picture);
                }
            }
            catch (Exception)
            {
            }
            // An exception outside the per-name handler ends the loop, and the pictures added so
            // far are still returned.
            return pictures;
        }
    }
}
