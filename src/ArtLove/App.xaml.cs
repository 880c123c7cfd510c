using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;
using System.IO;

namespace ArtLove
{
    public partial class App : Application
    {

        /// <summary>
        /// Text kept across deactivation in page state, and also written to isolated storage when
        /// the app is deactivated or closed.
        /// </summary>
        public string AppDataObject;
        #region PhoneAppViewModel

        // Private member variables used to store the values of the class properties.
        private static MainViewModel viewModel = null;

        // A static ViewModel used by the views to bind against.
        // Returns: The MainViewModel object.
        public static MainViewModel ViewModel
        {
            get
            {
                // Delay creation of the view model until necessary
                if (viewModel == null)
                    viewModel = new MainViewModel();

                return viewModel;
            }
        }


        #endregion

        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions. 
            UnhandledException += Application_UnhandledException;

            // Show graphics profiling information while debugging.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
            }

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // Ensure that application state is restored appropriately
            if (!App.ViewModel.IsDataLoaded)
            {
                // Painters.xml is reloaded on activation only when the view model is not already
                // holding data.
                PainterList painterList = new PainterList();
                painterList.Load("Data/Painters.xml");
                App.ViewModel.LoadData(painterList);
            }

        
            
            
            
            // The State dictionary keeps values only while the app is tombstoned, so on a fresh
            // launch this key is absent.
            if (PhoneApplicationService.Current.State.ContainsKey("dataObject"))
                AppDataObject = PhoneApplicationService.Current.State["dataObject"] as string;
        
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Ensure that required application state is persisted here
            if (!string.IsNullOrEmpty(AppDataObject))
            {
                // Written to both stores: State is restored on reactivation, while the file
                // survives the app closing.
                PhoneApplicationService.Current.State["dataObject"] = AppDataObject;

                // An empty or null AppDataObject skips both saves, leaving the previous file as it
                // was.
                SaveDataToIsolatedStorage("myDataFile.txt", AppDataObject);
            }
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            if (!string.IsNullOrEmpty(AppDataObject))
            {
                SaveDataToIsolatedStorage("myDataFile.txt", AppDataObject);
            }
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                System.Diagnostics.Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        /// <summary>
        /// Create replaces whatever the file held before with the value.
        /// </summary>
        void SaveDataToIsolatedStorage(string isoFileName, string value)
        {
            IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();

            IsolatedStorageFileStream stream = isolatedStorage.OpenFile(isoFileName,
                System.IO.FileMode.Create);

            StreamWriter writer = new StreamWriter(stream);
            writer.Write(value);
            writer.Close();

            // Records when the save finished; ApplicationSettings is persisted by the platform.
            IsolatedStorageSettings.ApplicationSettings["DataLastSave"] = DateTime.Now;
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            // RootVisual is set on the first completed navigation, so the splash screen stays
            // until the first page is ready.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
