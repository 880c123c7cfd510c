/*
 * Runs the app's main page: it binds the page to the shared App.ViewModel and fills that view
 * model from the bundled painter list while the view model reports no data loaded. It also
 * navigates to the painter, other-apps and about pages. It calls PicturePage.releaseRAM before
 * loading and before each painter navigation. The tapped element's Name becomes the datafile value
 * in the painter page's query string.
 */
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using PictureViewer;
using System;

namespace ArtLove
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Конструктор
        public MainPage()
        {
            InitializeComponent();

            // Задайте контекст данных основного элемента управления с помощью примера данных
            DataContext = App.ViewModel;

            // Обработчик событий загрузки данных
            Loaded += new RoutedEventHandler(MainPage_Loaded);
        }

        // Выполните загрузку данных для элементов, отображаемых в представлении списков.
        // Обработчик событий страницы.
        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            //Выполнить сбор мусора (через статический класс)
            PicturePage.releaseRAM();

            //Проверяем, загружены ли уже данные
            if (!App.ViewModel.IsDataLoaded)
            {
                //Загружаем только один раз в начале работы приложения

                // Загрузить данные в MainViewModel
                PainterList painterList = new PainterList();
                
                // Loaded can fire again when the user comes back to this page, so the IsDataLoaded
                // check is what keeps the XML from being read again.
                painterList.Load("Data/Painters.xml");
                App.ViewModel.LoadData(painterList);
            }
            checkRAM();
        }

        private void painterClick(object sender, RoutedEventArgs e)
        {
            //Выполнить сбор мусора (через статический класс)
            PicturePage.releaseRAM();

            string dataFile = null;
            // The handler is shared by TextBlock and Image elements: the cast to TextBlock throws
            // InvalidCastException for an Image, and the catch retries as Image. Either way the
            // element's x:Name must equal the painter's data file value, since it goes straight
            // into the query string.
            try
            {
                dataFile = ((TextBlock)sender).Name;
            }
            catch (Exception ex)
            {
                // Any sender that is neither type makes this cast throw out of the handler.
                dataFile = ((Image)sender).Name;
            }

            //Перейти на страницу PainterPage
            NavigationService.Navigate(new Uri("/PainterPage.xaml?datafile=" + dataFile, UriKind.Relative));
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
        }


        //Методы для контроля свободной памяти RAM через DeviceExtendedProperties (должны быть доступны):
        // - DeviceTotalMemory
        // - ApplicationCurrentMemoryUsage
        // - ApplicationPeakMemoryUsage
        private void checkRAM()
        {
            // Each reading is in bytes; dividing by 1,000,000 gives decimal megabytes, so
            // 512,000,000 bytes becomes 512.
            long DeviceTotalMemory = (long)DeviceExtendedProperties.GetValue("DeviceTotalMemory") / 1000000;
            long ApplicationCurrentMemoryUsage = (long)DeviceExtendedProperties.GetValue("ApplicationCurrentMemoryUsage") / 1000000;
            long ApplicationPeakMemoryUsage = (long)DeviceExtendedProperties.GetValue("ApplicationPeakMemoryUsage") / 1000000;
        }

        /// <summary>
        /// Переходим на страницу других приложений

        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OtherApp(object sender, EventArgs e)
        {
            //Перейти на страницу
            NavigationService.Navigate(new Uri("/OtherApps.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Получаем информацию о приложении
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void About(object sender, EventArgs e)
        {
            //Перейти на страницу
            NavigationService.Navigate(new Uri("/AboutPage.xaml", UriKind.Relative));
        }
    }
}
