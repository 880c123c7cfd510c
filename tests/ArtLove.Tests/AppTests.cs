using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using Microsoft.Phone.Shell;
using Xunit;

namespace ArtLove.Tests
{
    public class AppTests : DeviceTests
    {
        [Fact]
        public void LaunchListsEveryPainterOnce()
        {
            Assert.StartsWith("MainPage", Screen);
            Assert.Contains("0,30 Image /Data/renuar.png #Renuar", Screen);
            Assert.Contains("100,30 TextBlock \"Pierre-Auguste Renoir\" #Renuar", Screen);
            Assert.Contains("100,260 TextBlock \"1834-1917\"", Screen);
            // Visiting About and Other Apps and coming back must not load the painters a second
            // time: there are still three items and three avatar lines.
            Run("bar about", "back", "bar other apps", "back");
            Assert.Equal(3, App.ViewModel.Items.Count);
            Assert.Equal(3, Count("Image /Data/"));
        }

        [Fact]
        public void AppBarOpensAboutAndOtherAppsAndBackReturns()
        {
            Assert.StartsWith("AboutPage", Run("bar about"));
            Assert.StartsWith("MainPage", Run("back"));
            Assert.StartsWith("OtherApps", Run("bar other apps"));
            // Seventeen lines of the drawn Other Apps page hold this image.
            Assert.Equal(17, Count("Image /Images/app.png"));
            Assert.StartsWith("MainPage", Run("back"));
            // Back on the main page, the first page, closes the app, which the device reports as
            // "app closed".
            Assert.Equal("app closed\n", Run("back"));
        }

        [Fact]
        public void TappingAnotherAppOpensItsStorePage()
        {
            Run("bar other apps");
            Assert.Contains("! store: the page of <marketplace-app-id-drugs> opens", Run("tap Drugs"));
            Assert.Contains("! store: the page of <marketplace-app-id-business-term> opens", Run("tap BusinessTerm"));
        }

        [Fact]
        public void LifecycleKeepsTheAppsData()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            // The file and the setting are removed first, so the asserts after the next deactivate
            // show that it wrote neither of them.
            store.DeleteFile("myDataFile.txt");
            IsolatedStorageSettings.ApplicationSettings.Remove("DataLastSave");
            Run("deactivate");
            Assert.False(store.FileExists("myDataFile.txt"));
            Assert.False(IsolatedStorageSettings.ApplicationSettings.ContainsKey("DataLastSave"));

            // Saving the longer text before the shorter one checks that the file is replaced as a
            // whole: if the 13 characters of "a longer text" were only overwritten from the start,
            // the file would read "shortger text" instead of "short".
            Device.App.AppDataObject = "a longer text";
            Run("deactivate");
            Device.App.AppDataObject = "short";
            Run("deactivate");
            Assert.Equal("short", PhoneApplicationService.Current.State["dataObject"]);
            Assert.Equal("short", File(store));
            Assert.True(IsolatedStorageSettings.ApplicationSettings.ContainsKey("DataLastSave"));

            // Back from a tombstone: the page state comes back, the painters only when they are gone.
            Device.App.AppDataObject = null;
            Run("activate");
            Assert.Equal("short", Device.App.AppDataObject);
            Assert.Equal(3, App.ViewModel.Items.Count);
            // Setting App's private static viewModel to null leaves the second activate with no
            // painters, and it must still end with three.
            typeof(App).GetField("viewModel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Run("activate");
            Assert.Equal(3, App.ViewModel.Items.Count);

            Device.App.AppDataObject = "closing";
            // Back on the main page closes the app, and closing writes the file too.
            Run("back");
            Assert.Equal("closing", File(store));
        }

        /// <summary>
        /// FileMode.Open needs myDataFile.txt to be there, so the helper throws rather than
        /// returning an empty text when the app saved nothing.
        /// </summary>
        static string File(IsolatedStorageFile store)
        {
            using (var reader = new StreamReader(store.OpenFile("myDataFile.txt", FileMode.Open)))
                return reader.ReadToEnd();
        }
    }
}
