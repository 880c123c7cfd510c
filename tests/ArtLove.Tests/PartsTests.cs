/*
 * These tests check single parts of the app without going through its pages: the pinch zoom
 * arithmetic, the boolean-to-visibility converter, the column panel's layout, how a painter reads
 * its XML, how pictures are named, and how the painter list saves. The assembly attribute makes
 * all tests run one after another, since they share static state such as the licence's trial
 * field, the touch panel's queue and isolated storage.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using PictureViewer;
using Talnodor.Helpers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ArtLove.Tests
{
    public class PartsTests
    {
        [Fact]
        public void PinchZoomScalesAndMovesAroundTheFingers()
        {
            // The fingers were 100 apart and are now 150 apart.
            var pinch = new GestureSample(default, TimeSpan.Zero, new Vector2(0, 0), new Vector2(150, 0), new Vector2(0, 0), new Vector2(50, 0));
            // Each finger's old place is its position minus its delta, (0,0) and (100,0), so the
            // gap grows from 100 to 150, a factor of 1.5: the scale goes from 2 to 3 and the
            // position from 10,10 to 15,15.
            var position = new Vector2(10, 10);
            float scale = 2;
            PinchZoom.PinchZoom.ApplyPinchZoom(pinch, ref position, ref scale);
            Assert.Equal(3, scale, 3);
            Assert.Equal(15, position.X, 3);
            Assert.Equal(15, position.Y, 3);

            // Both fingers on the same point with no movement leave a zero distance, and the scale
            // must stay at 3.
            var still = new GestureSample(default, TimeSpan.Zero, new Vector2(5, 5), new Vector2(5, 5), new Vector2(), new Vector2());
            PinchZoom.PinchZoom.ApplyPinchZoom(still, ref position, ref scale);
            Assert.Equal(3, scale, 3);
        }

        [Fact]
        public void BooleanToVisibilityConvertsBothWaysAndInverts()
        {
            var converter = new BooleanToVisibilityConverter();
            Assert.Equal(Visibility.Visible, converter.Convert(true, null, null, null));
            // The text "True" as the parameter inverts the result, and a null value gives
            // Collapsed.
            Assert.Equal(Visibility.Collapsed, converter.Convert(true, null, "True", null));
            Assert.Equal(Visibility.Collapsed, converter.Convert(null, null, null, null));
            Assert.Equal(true, converter.ConvertBack(Visibility.Visible, null, null, null));
            // A true parameter inverts ConvertBack too, so Collapsed reads back as true.
            Assert.Equal(true, converter.ConvertBack(Visibility.Collapsed, null, true, null));
        }

        [Fact]
        public void MultiColumnsPanelLaysChildrenInRowsOfColumns()
        {
            // Five children in three columns make two rows; the first row is 90 high, its tallest
            // child, and the second is 80, so the panel is 3 × 100 = 300 wide and 90 + 80 = 170
            // high, with the fifth child at 100,90.
            var panel = new MultiColumnsPanel { Columns = 3 };
            for (int i = 0; i < 5; i++)
                panel.Children.Add(new Image { Width = 100, Height = i == 1 ? 90 : 80 });
            panel.Measure(new Size(480, 800));
            panel.Arrange(new Rect(new Point(), panel.DesiredSize));
            Assert.Equal(new Size(300, 170), panel.DesiredSize);
            Assert.Equal(new Point(200, 0), panel.Children[2].Position);
            Assert.Equal(new Point(100, 90), panel.Children[4].Position);

            var unset = new MultiColumnsPanel();
            unset.Children.Add(new Image { Width = 100, Height = 80 });
            unset.Children.Add(new Image { Width = 100, Height = 80 });
            // Columns is left unset, so Measure runs on a background thread with a five-second
            // limit, and a hang fails the test instead of blocking the run; the result is one
            // column of two 80-high rows, 100 by 160.
            var measure = new Thread(() => unset.Measure(new Size(480, 800))) { IsBackground = true };
            measure.Start();
            Assert.True(measure.Join(5000));
            Assert.Equal(new Size(100, 160), unset.DesiredSize);
        }

        [Fact]
        public void PainterReadsWhatItsElementHoldsAndGivesBackTitleAndDataFile()
        {
            // The empty YEAR gives an empty string and the missing image elements give null, while
            // Information writes back only the title and data file, without the empty year.
            var painter = new Painter(XElement.Parse("<PAINTER><TITLE>Monet</TITLE><DATA_FILE>Monet</DATA_FILE><YEAR/></PAINTER>"));
            Assert.Equal("Monet", painter.title);
            Assert.Equal("", painter.year);
            Assert.Null(painter.image);
            Assert.Null(painter.listImage);
            Assert.Equal("<PAINTER><TITLE>Monet</TITLE><DATA_FILE>Monet</DATA_FILE></PAINTER>", painter.Information.ToString(SaveOptions.DisableFormatting));
        }

        [Fact]
        public void PicturesLoaderNamesEachPicture()
        {
            // The leading space is dropped, LuncheonOfTheBoatingParty becomes LuncheonOf, its
            // first ten letters, Swing stays whole, and a name with no dot gives "Unknow" and the
            // file name "_1.jpg"; "_1" is put before the extension under /Data/Pictures/Renuar/.
            var pictures = PicturesLoader.LoadPicturesFromStorage("Renuar", new[] { " LuncheonOfTheBoatingParty.jpg", "Swing.jpg", "Nodot" }).ToList();
            Assert.Equal(new[] { "LuncheonOf", "Swing", "Unknow" }, pictures.Select(p => p.Name));
            Assert.Equal("/Data/Pictures/Renuar/LuncheonOfTheBoatingParty_1.jpg", pictures[0].FileName);
            Assert.Equal("/Data/Pictures/Renuar/_1.jpg", pictures[2].FileName);
        }

        [Fact]
        public void PainterListSavesOntoItsFileAndShowsWhyItCannot()
        {
            // A started device is needed because Save reports its failure on the app's screen.
            var device = new Phone.Device();
            device.Start();
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            // The file is filled with 500 characters first, so the XML loading cleanly afterwards
            // shows that Save replaced it rather than writing over the start of it.
            using (var writer = new StreamWriter(store.OpenFile("painters.xml", FileMode.Create)))
                writer.Write(new string('x', 500));
            var list = new PainterList { new Painter { title = "Degas", dataFile = "Degas", year = "1834" } };
            list.Save("painters.xml");
            using (var stream = store.OpenFile("painters.xml", FileMode.Open))
                Assert.Equal("Degas", XDocument.Load(stream).Root.Element("PAINTER").Element("TITLE").Value);

            // Once the file is deleted, saving again puts a message on the screen.
            store.DeleteFile("painters.xml");
            list.Save("painters.xml");
            Assert.Contains("! message: ", WindowsPhone.Screen.Draw(device.App.RootFrame));
        }
    }
}
