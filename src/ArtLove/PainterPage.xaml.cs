/*
 * Shows one painter's pictures six at a time and navigates on to another painter or to a single
 * picture. On load, the datafile query value names an XML file under Data. Its first painter
 * supplies a directory and a comma-separated picture list, which a loader turns into the static
 * images sequence. The Images dependency property holds only the current page's slice, and
 * nextPage and backPage clear and refill it from images according to the page counter.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Phone.Shell;
using System.Windows.Resources;
using PictureViewer;
using Microsoft.Phone.Info;

namespace ArtLove
{
    public partial class PainterPage : PhoneApplicationPage
    {
        
        
        /// <summary>
        /// Static, so every instance of the page shares the full sequence, and each loadData call
        /// replaces it for all of them.
        /// </summary>
        public static IEnumerable<Picture> images = null;
        public static readonly DependencyProperty ImagesProperty =  DependencyProperty.Register("Images", typeof(ObservableCollection<Picture>), typeof(PainterPage), new PropertyMetadata(null));
        const string ImagesKey = "ImagesKey";
        
        /// <summary>
        /// Page counter starting at 1, with six pictures per page; page p shows indices (p-1)*6
        /// through p*6-1, clipped to the last index. With 14 pictures, page 3 shows indices 12 and
        /// 13.
        /// </summary>
        int page = 1;
        int numOfPage = 6;
        
        
        String datafile;


        public PainterPage()
        {
            InitializeComponent();
            Loaded += Default_Loaded;
        }

        private void painterClick(object sender, RoutedEventArgs e)
        {
            String clickedPainter= ((TextBlock)sender).Name;
            NavigationService.Navigate(new Uri("/PainterPage.xaml?datafile=" + clickedPainter, UriKind.Relative));

        }

        private void ShowPicture(string name)
        {
            Uri ImageUri = new Uri(String.Format("/PicturePage.xaml?picture={0}", name), UriKind.Relative);
            NavigationService.Navigate(ImageUri);
        }
        private void Default_Loaded(object sender, RoutedEventArgs e)
        {

            PictureViewer.PicturePage.releaseRAM();
            if (NavigationContext.QueryString.Count > 0)
            {
                datafile = NavigationContext.QueryString["datafile"];
                loadData(datafile);
            }
            
       }
        
        private void loadData(String file) {
            PainterList list = new PainterList();
            list.Load("Data/"+file);

            // The XML must hold at least one PAINTER element, since First throws on an empty list;
            // any further painters are ignored.
            Painter painter = list.First();

            App.GetResourceStream(new Uri("Data/" + painter.image, UriKind.Relative))?.Stream.Dispose();

            string directory = painter.dataImage;
            string[] listItems=painter.listImage.Split(',');
            Images = new ObservableCollection<Picture>();
            images = PicturesLoader.LoadPicturesFromStorage(directory,listItems);
            
            // Uses the current page value, which starts at 1 for a new instance.
            int fromPosition = (page - 1) * numOfPage;
            int toPosition = page * numOfPage - 1;

            if (toPosition > images.Count() - 1)
            {
                toPosition = images.Count() - 1;
            }
            for (int i = fromPosition; i <= toPosition; i++)
            {
                Images.Add(images.ElementAt(i));
            }

            checkRAM();
        }
        private void checkRAM()
        {
            long deviceTotalMemory = (long)DeviceExtendedProperties.GetValue("DeviceTotalMemory") / 1000000;
            long myMemoryUsage = (long)DeviceExtendedProperties.GetValue("ApplicationCurrentMemoryUsage") / 1000000;
            long appMemoryMax = (long)DeviceExtendedProperties.GetValue("ApplicationPeakMemoryUsage") / 1000000;

        }

        public ObservableCollection<Picture> Images
        {
            get { return (ObservableCollection<Picture>)GetValue(ImagesProperty); }
            set { SetValue(ImagesProperty, value); }
        }

    

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {

        }

        private void clickImage(object sender, RoutedEventArgs e)
        {
            string clickedPicture = ((Image)sender).Name;
            // The picture page receives the tapped Image's Name as datafile and this page's own
            // datafile as filecategory.
            NavigationService.Navigate(new Uri("/PicturePage.xaml?datafile=" + clickedPicture+"&filecategory="+datafile, UriKind.Relative));

           
        }

        private void nextPage(object sender, EventArgs e)
        {
            // Advances only if the next page would start within range. With 14 pictures, page 2
            // moves on because 2*6+1=13 <= 14, but page 3 stays because 19 > 14, and the same page
            // is refilled.
            if (page * numOfPage + 1 <= images.Count()) page++;
            Images.Clear();
            int fromPosition = (page - 1) * numOfPage;
            int toPosition = page * numOfPage - 1 ;
            if (toPosition > images.Count() - 1)
            {
                toPosition = images.Count() - 1;
            }
            for (int i = fromPosition; i <= toPosition; i++)
             {
               Images.Add(images.ElementAt(i));
             }
        }

        private void backPage(object sender, EventArgs e)
        {
            // Clamped at 1, so going back from the first page just redisplays it.
            page--;
            if (page <1) page = 1;
            Images.Clear();
            int fromPosition = (page - 1) * numOfPage;
            int toPosition = page * numOfPage - 1;
            if (toPosition > images.Count()-1)
            {
                toPosition = images.Count() - 1;
            }
            for (int i = fromPosition; i <= toPosition; i++)
            {
                Images.Add(images.ElementAt(i));
            }
        }
    }
}
