/*
 * These tests open a painter and its picture page through the device. The picture page is first
 * checked as a trial, which the tests treat as the licence's starting state. PaidPictureTests sets
 * the private static trial field of LicenseInformation to false before each of its tests and back
 * to true in Dispose, because xUnit builds a new instance for each test and the static field would
 * otherwise stay paid for the tests that follow.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using Microsoft.Phone.Marketplace;
using SkiaSharp;
using Xunit;

namespace ArtLove.Tests
{
    public class PainterTests : DeviceTests
    {

        [Fact]
        public void TappingAPainterShowsSixThumbnailsInRows()
        {
            // "tap" finds the avatar first; the name's TextBlock calls the same handler.
            Elements(Device.App.RootFrame.CurrentPage).OfType<TextBlock>().First(text => text.Name == "Renuar").RaiseTap();
            // Raising the tap directly does not go through Run, so Screen is drawn again by hand
            // before it is checked.
            Screen = WindowsPhone.Screen.Draw(Device.App.RootFrame);
            Assert.StartsWith("PainterPage", Screen);
            // The thumbnails stand in three columns, at x 0, 160 and 320.
            Assert.Equal(6, Count("Image " + Pictures));
            Assert.Contains("0,30 Image " + Pictures + "Dancing_1.jpg #" + Pictures + "Dancing_1.jpg", Screen);
            Assert.Contains("160,180 TextBlock \"LuncheonOf\"", Screen);
            Assert.Contains("320,210 Image " + Pictures + "Bathers_1.jpg", Screen);
            // Tapping the open painter's own name on the painter page leaves the painter page
            // showing.
            Assert.StartsWith("PainterPage", Run("tap Renuar"));
        }

        [Fact]
        public void NextAndBackPageSixAtATimeWithinThePictures()
        {
            // Back on the first six pictures stays on them, with Dancing_1 still first.
            Run("tap Renuar", "bar back");
            Assert.Contains("0,30 Image " + Pictures + "Dancing_1.jpg", Screen);
            Run("bar next");
            // Renoir has eight pictures here, so the page after the first six holds two, Theatre_1
            // and Reader_1.
            Assert.Equal(2, Count("Image " + Pictures));
            Assert.Contains("0,30 Image " + Pictures + "Theatre_1.jpg", Screen);
            // Next on the last page leaves it as it was: Reader_1 is still second, at 160,30.
            Run("bar next");
            Assert.Contains("160,30 Image " + Pictures + "Reader_1.jpg", Screen);
            Run("bar back");
            Assert.Equal(6, Count("Image " + Pictures));
        }

        [Fact]
        public void TappingAPaintersNameOnThePainterPageOpensThatPainter()
        {
            Run("tap Renuar", "tap Degas");
            Assert.Equal(2, Count("Image /Data/Pictures/Degas/"));
            Assert.Contains("160,180 TextBlock \"Absinthe\"", Screen);
        }

        [Fact]
        public void ThePicturePageIsATrialHere()
        {
            Run("tap Renuar", "tap " + Pictures + "Dancing_1.jpg");
            Assert.StartsWith("PicturePage", Screen);
            // As a trial, the page shows no full picture, and all five app bar items are drawn
            // disabled.
            Assert.DoesNotContain("#picture", Screen);
            Assert.Contains("Button \"Upgrade\" #upgradeB", Screen);
            Assert.Contains("ScrollableTextBlock \"\" #infoText", Screen);
            Assert.Equal(5, Count("] disabled"));
            foreach (string item in new[] { "save", "back", "restore", "next", "Stop slide shows" })
                Assert.StartsWith("refused: " + item + " is disabled", Run("bar " + item));
            // The Upgrade button opens the store page of this same app.
            Assert.Contains("! store: the page of this app opens", Run("tap upgradeB"));
        }
    }

    /// <summary>Behind the trial check: the store's licence is set to paid by the tests alone.</summary>
    public class PaidPictureTests : DeviceTests, IDisposable
    {
        static readonly FieldInfo Trial = typeof(LicenseInformation).GetField("trial", BindingFlags.NonPublic | BindingFlags.Static);

        public PaidPictureTests()
        {
            // The trial flag must be cleared before Run opens the picture page, so that the page
            // is built as paid.
            Trial.SetValue(null, false);
            Run("tap Renuar", "tap " + Pictures + "Dancing_1.jpg");
        }

        public void Dispose()
        {
            Trial.SetValue(null, true);
        }

        [Fact]
        public void NextAndBackStepThroughAllPicturesAround()
        {
            // The full picture is the file without the thumbnail's _1, at scale 1, centred on
            // 240,400, which is half of the portrait 480 by 800 screen.
            Assert.Contains("0,0 Image " + Pictures + "Dancing.jpg scale 1 centre 240,400 #picture", Screen);
            Assert.DoesNotContain("disabled", Screen);
            // Back from Dancing, the first picture, goes round to Reader, the last, and next from
            // Reader returns to Dancing and then goes on to Luncheon.
            Assert.Contains("Image " + Pictures + "Reader.jpg", Run("bar back"));
            Assert.Contains("Image " + Pictures + "Theatre.jpg", Run("bar back"));
            Assert.Contains("Image " + Pictures + "Reader.jpg", Run("bar next"));
            Assert.Contains("Image " + Pictures + "Dancing.jpg", Run("bar next"));
            Assert.Contains("Image " + Pictures + "LuncheonOfTheBoatingParty.jpg", Run("bar next"));
        }

        [Fact]
        public void TapZoomsRestoreUndoesAndDragMovesInBothOrientations()
        {
            // Each tap multiplies the scale by 1.3 and centres on the tapped point, so two taps
            // give 1.3 × 1.3 = 1.69.
            Assert.Contains("scale 1.3 centre 100,200", Run("gesture picture tap 100 200"));
            Assert.Contains("scale 1.69 centre 50,60", Run("gesture picture tap 50 60"));
            // Restore takes the scale back one step, from 1.69 to 1.3, and the centre back to
            // 240,400.
            Assert.Contains("scale 1.3 centre 240,400", Run("bar restore"));
            // This drag moves the centre by 40,20, from 240,400 to 280,420.
            Assert.Contains("scale 1.3 centre 280,420", Run("gesture picture drag 100 100 60 80"));

            Assert.StartsWith("PicturePage (LandscapeLeft)", Run("rotate"));
            // After the turn, the tap at 100,200 centres on 200,100, with x and y swapped, and the
            // scale goes on from 1.3 to 1.69.
            Assert.Contains("scale 1.69 centre 200,100", Run("gesture picture tap 100 200"));
            // In landscape the screen centre is 400,240, and the same drag now moves the centre by
            // 20,-40, from 400,240 to 420,200.
            Assert.Contains("scale 1.3 centre 400,240", Run("bar restore"));
            Assert.Contains("scale 1.3 centre 420,200", Run("gesture picture drag 100 100 60 80"));
        }

        [Fact]
        public void SlideShowStepsAfterFiveTicksAndTheMenuStopsAndRestartsItAndLeavingStopsIt()
        {
            // Five ticks move from Dancing to the next picture, Luncheon.
            Assert.Contains("Image " + Pictures + "LuncheonOfTheBoatingParty.jpg", Run("wait 5"));
            Assert.Contains("[Start slide shows]", Run("bar Stop slide shows"));
            Assert.Contains("Image " + Pictures + "LuncheonOfTheBoatingParty.jpg", Run("wait 5"));
            Assert.Contains("[Stop slide shows]", Run("bar Start slide shows"));
            Assert.Contains("Image " + Pictures + "Moulin.jpg", Run("wait 5"));

            var page = (PictureViewer.PicturePage)Device.App.RootFrame.CurrentPage;
            // After going back and letting one tick pass, maxTimer is set two ticks ahead of
            // timer, so three more ticks would step a running show; the unchanged imageSource
            // shows that leaving the page stopped it.
            Run("back", "wait 0");
            page.maxTimer = page.timer + 2;
            Run("wait 3");
            Assert.Equal(Pictures + "Moulin_1.jpg", page.imageSource);
        }

        [Fact]
        public void SavePutsTheWholePictureIntoThePictureLibrary()
        {
            // The old file is deleted first, so the message below proves that a new file was
            // written.
            string saved = Path.Combine(AppContext.BaseDirectory, "Pictures", "Data/Pictures/Renuar/Dancing_1.jpg");
            if (File.Exists(saved))
                File.Delete(saved);
            Assert.Contains("! picture library: saved " + saved, Run("bar save"));
            // The expected bytes are Dancing.jpg resized to 320 by 240 with linear sampling and
            // encoded as JPEG at quality 80; the saved file must match them byte for byte.
            using (SKBitmap picture = SKBitmap.Decode(Path.Combine(AppContext.BaseDirectory, "Data/Pictures/Renuar/Dancing.jpg")))
            using (SKBitmap sized = picture.Resize(new SKImageInfo(320, 240), new SKSamplingOptions(SKFilterMode.Linear)))
            using (SKData expected = SKImage.FromBitmap(sized).Encode(SKEncodedImageFormat.Jpeg, 80))
                Assert.Equal(expected.ToArray(), File.ReadAllBytes(saved));
        }
    }
}
