/*
 * Shows one painting full screen and lets the user step through paintings, zoom, drag, save and
 * run a slideshow. On arrival the page reads the image path and category from the query string,
 * rebuilds the shared PainterPage.images list for the category's first painter, and loads the
 * full-size file by dropping the "_1" from the path. Back, Next and the slideshow timer all find
 * the current path in that list and move one step with wraparound, resetting the zoom and
 * collecting memory each time. Zoom and drag act on a ScaleTransform on the image, driven by XNA
 * touch gestures read when a manipulation completes. Trial licences hide the picture, disable
 * every app bar control and show an upgrade button instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Threading;
using DeepZoomWP7Beta;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Phone.Controls;
using ArtLove;

namespace PictureViewer
{
    public partial class PicturePage : PhoneApplicationPage
    {
        private bool isDrag = false;
        private Point firstpoint;
        private Point lastpoint;
        /// <summary>
        /// Factor that each tap multiplies the scale by. Taps compound, so two taps go 1 → 1.3 →
        /// 1.69.
        /// </summary>
        private float zoom = 1.3f;
        private BitmapImage bitmapImage;
        public int timer = 0;
        /// <summary>
        /// Number of one-second ticks before the slideshow advances.
        /// </summary>
        public int maxTimer = 5;
        private Timer stateTimer;
        /// <summary>
        /// Starts true, so the slideshow runs from the first arrival unless the trial branch turns
        /// it off.
        /// </summary>
        private bool slideshow = true;
        private int page = 1;
        private int numOfPage = 9;
        /// <summary>
        /// Set on arrival and cleared in OnNavigatedFrom, so the painting list is rebuilt every
        /// time the page is navigated to after being left.
        /// </summary>
        private bool newPageInstance;
        public string imageSource { get; set; }
        public string filecategory { get; set; }
        public Microsoft.Phone.Marketplace.LicenseInformation licenseInfo = new Microsoft.Phone.Marketplace.LicenseInformation();
        public MarketplaceDetailTask detailTask = new MarketplaceDetailTask();

        public PicturePage()
        {
            // Only these three gestures are queued for ManipCompleted to read. Pinch is not
            // enabled, so zooming in is done by tap only.
            TouchPanel.EnabledGestures = GestureType.Tap | GestureType.FreeDrag | GestureType.DragComplete;
            InitializeComponent();
            // In trial mode the slideshow flag is cleared before any timer exists, so initTimer
            // never starts one. The indexes disable Save, Back, Restore, Next and the slideshow
            // menu item, in the order the application bar declares them.
            if (IsTrial())
            {
                slideshow = false;
                picture.Visibility = System.Windows.Visibility.Collapsed;
                upgradeB.Visibility = System.Windows.Visibility.Visible;
                infoText.Visibility = System.Windows.Visibility.Visible;
                (this.ApplicationBar.Buttons[0] as ApplicationBarIconButton).IsEnabled = false;
                (this.ApplicationBar.Buttons[1] as ApplicationBarIconButton).IsEnabled = false;
                (this.ApplicationBar.Buttons[2] as ApplicationBarIconButton).IsEnabled = false;
                (this.ApplicationBar.Buttons[3] as ApplicationBarIconButton).IsEnabled = false;
                (this.ApplicationBar.MenuItems[0] as ApplicationBarMenuItem).IsEnabled = false;
            }
            else
            {
                picture.Visibility = System.Windows.Visibility.Visible;
                infoText.Visibility = System.Windows.Visibility.Collapsed;
                upgradeB.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Both keys must be present, because the QueryString indexer throws if one is missing.
            imageSource = NavigationContext.QueryString["datafile"];
            filecategory = NavigationContext.QueryString["filecategory"];

            if (!newPageInstance)
            {
                newPageInstance = true;

                PainterList painters = new PainterList();
                painters.Load("Data/" + filecategory);
                // Only the first painter in the category file is used, and First throws if the
                // file has none.
                var painter = painters.First();
                Application.GetResourceStream(new Uri("Data/" + painter.image, UriKind.Relative))?.Stream.Dispose();
                var images = painter.listImage.Split(',');
                // The list goes into a static on PainterPage, which Back, Next and the slideshow
                // read. Their lookup compares against FileName, so imageSource must use the same
                // "_1.jpg" form.
                PainterPage.images = PicturesLoader.LoadPicturesFromStorage(painter.dataImage, images);
            }
            // The zoom is reset before the new image is set, so each arrival starts at scale 1
            // centred on the page.
            reset(picture);
            base.OnNavigatedTo(e);
            // Example: "/Data/Pictures/x/a_1.jpg" loads "/Data/Pictures/x/a.jpg".
            bitmapImage = new BitmapImage(new Uri(imageSource.Replace("_1.jpg", ".jpg"), UriKind.RelativeOrAbsolute));
            picture.Source = bitmapImage;
            // A timer paused on leaving starts again; initTimer then replaces it if the slideshow is
            // on, and restarts the tick count.
            if (stateTimer != null)
            {
                stateTimer.Change(1000, 1000);
            }
            initTimer();
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            newPageInstance = false;
            // The slideshow does not advance a page that is not shown.
            if (stateTimer != null)
            {
                stateTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        protected override void OnOrientationChanged(OrientationChangedEventArgs e)
        {
            base.OnOrientationChanged(e);
        }

        /// <summary>
        /// Finds the current path in the shared list and moves to the previous entry, wrapping from
        /// the first entry to the last. With three pictures, index 0 goes to index 2. If the path
        /// is not in the list, the image stays the same. Zoom, timer and memory are reset first, so
        /// the step also restarts the slideshow count.
        /// </summary>
        private void BackPress(object sender, EventArgs e)
        {
            reset(picture);
            initTimer();
            releaseRAM();
            var listImage = PainterPage.images.ToList();
            for (var i = 0; i < listImage.Count; i++)
            {
                var image = listImage[i];
                if (imageSource.Equals(image.FileName))
                {
                    if (i > 0)
                    {
                        imageSource = listImage[i - 1].FileName;
                    }
                    else
                    {
                        imageSource = listImage[listImage.Count - 1].FileName;
                    }
                    bitmapImage = new BitmapImage(new Uri(imageSource.Replace("_1.jpg", ".jpg"), UriKind.RelativeOrAbsolute));
                    picture.Source = bitmapImage;
                    break;
                }
            }
            checkRAM();
        }

        /// <summary>
        /// Works like BackPress but moves forward, and the last entry wraps to index 0. The
        /// slideshow timer calls this with null arguments, which the method does not use.
        /// </summary>
        private void Next_Click(object sender, EventArgs e)
        {
            reset(picture);
            initTimer();
            releaseRAM();
            var listImage = PainterPage.images.ToList();
            for (var i = 0; i < listImage.Count; i++)
            {
                var image = listImage[i];
                if (imageSource.Equals(image.FileName))
                {
                    if (i < listImage.Count - 1)
                    {
                        imageSource = listImage[i + 1].FileName;
                    }
                    else
                    {
                        imageSource = listImage[0].FileName;
                    }
                    bitmapImage = new BitmapImage(new Uri(imageSource.Replace("_1.jpg", ".jpg"), UriKind.RelativeOrAbsolute));
                    picture.Source = bitmapImage;
                    break;
                }
            }
            checkRAM();
        }

        private void checkRAM()
        {
            var totalRam = (Int64)DeviceExtendedProperties.GetValue("DeviceTotalMemory") / 1000000;
            var currentUse = (Int64)DeviceExtendedProperties.GetValue("ApplicationCurrentMemoryUsage") / 1000000;
            var peakUse = (Int64)DeviceExtendedProperties.GetValue("ApplicationPeakMemoryUsage") / 1000000;
        }

        /// <summary>
        /// Collects, waits for finalizers, then collects again, so objects freed only after their
        /// finalizers ran are reclaimed before the next image is decoded. It is static so
        /// PicturesLoader can call it too.
        /// </summary>
        public static void releaseRAM()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        // Zoom & drag
        private void ManipCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // Drains every queued gesture each time a manipulation completes, so a drag is handled
            // as a batch of FreeDrag samples followed by DragComplete.
            while (TouchPanel.IsGestureAvailable)
            {
                GestureSample gesture = TouchPanel.ReadGesture();
                Point p = new Point((int)gesture.Position.X, (int)gesture.Position.Y);

                if (gesture.GestureType == GestureType.Tap)
                {
                    // Gesture coordinates are swapped when the page is not upright portrait, so
                    // the tap point is passed as (Y, X).
                    if (this.Orientation.ToString() == "PortraitUp")
                    {
                        SetScale(picture, zoom, p.X, p.Y, true);
                    }
                    else
                    {
                        SetScale(picture, zoom, p.Y, p.X, true);
                    }
                }
                else if (gesture.GestureType == GestureType.FreeDrag)
                {
                    // The first sample of a drag sets firstpoint and lastpoint, and each later sample
                    // overwrites lastpoint, so at completion they hold the start and latest positions.
                    if (!isDrag)
                    {
                        firstpoint.X = p.X;
                        firstpoint.Y = p.Y;
                        lastpoint.X = p.X;
                        lastpoint.Y = p.Y;
                    }
                    else
                    {
                        lastpoint.X = p.X;
                        lastpoint.Y = p.Y;
                    }
                    isDrag = true;
                }
                else if (gesture.GestureType == GestureType.DragComplete)
                {
                    isDrag = false;
                    if (this.Orientation.ToString() == "PortraitUp")
                    {
                        // Scale 1 leaves the zoom unchanged and only shifts the centre by start
                        // minus end. With scale s, a point x is drawn at s·x + c(1−s), so for s
                        // above 1 raising the centre c moves the image left. Dragging from x 100
                        // to 60 adds 40 to CenterX, and the image follows the finger. At scale 1
                        // the shift has no visible effect.
                        SetScale(picture, 1, firstpoint.X - lastpoint.X, firstpoint.Y - lastpoint.Y, false);
                    }
                    else
                    {
                        // In landscape the axes swap, and the second offset is end minus start.
                        SetScale(picture, 1, firstpoint.Y - lastpoint.Y, lastpoint.X - firstpoint.X, false);
                    }
                }
            }
        }

        /// <summary>
        /// When abs is true, the scale is multiplied and the centre is set to the given point. When
        /// abs is false, the scale is multiplied and the values are added to the current centre. A
        /// render transform that is missing or not a ScaleTransform is replaced with a new one at
        /// scale 1.
        /// </summary>
        private void SetScale(UIElement element, double scaleValue, double CenterX, double CenterY, bool abs)
        {
            ScaleTransform scale = element.RenderTransform as ScaleTransform;

            if (scale == null)
            {
                scale = new ScaleTransform();
                element.RenderTransform = scale;
            }
            if (abs)
            {
                scale.ScaleX = scaleValue * scale.ScaleX;
                scale.ScaleY = scaleValue * scale.ScaleY;
                scale.CenterX = CenterX;
                scale.CenterY = CenterY;
            }
            else
            {
                scale.ScaleX = scaleValue * scale.ScaleX;
                scale.ScaleY = scaleValue * scale.ScaleY;
                scale.CenterX += CenterX;
                scale.CenterY += CenterY;
            }
        }

        private void SetOriginScale(UIElement element, double scaleValue, double CenterX, double CenterY)
        {
            ScaleTransform scale = element.RenderTransform as ScaleTransform;
            if (scale == null)
            {
                scale = new ScaleTransform();
                element.RenderTransform = scale;
            }
            scale.ScaleX = scaleValue;
            scale.ScaleY = scaleValue;
            scale.CenterX = CenterX;
            scale.CenterY = CenterY;
        }

        /// <summary>
        /// Sets scale 1 centred on the page's current ActualWidth and ActualHeight, replacing any
        /// other transform the same way SetScale does.
        /// </summary>
        private void reset(UIElement element)
        {
            ScaleTransform scale = element.RenderTransform as ScaleTransform;
            if (scale == null)
            {
                scale = new ScaleTransform();
                element.RenderTransform = scale;
            }
            scale.ScaleX = 1;
            scale.ScaleY = 1;
            scale.CenterX = ActualWidth / 2;
            scale.CenterY = ActualHeight / 2;
        }

        private void Restore_Click(object sender, EventArgs e)
        {
            releaseRAM();
            // Multiplying by 1/zoom undoes one tap: 1.69 becomes 1.3, and 1.3 becomes 1. The centre
            // moves to the middle of the page.
            SetScale(picture, 1 / zoom, ActualWidth / 2, ActualHeight / 2, true);
            checkRAM();
        }

        private void SavePicture(object sender, EventArgs e)
        {
            try
            {
                // SaveJpeg encodes at the picture's own size with orientation 0 and quality 80.
                // ToArray returns the whole buffer regardless of the stream position, so no rewind
                // is needed. The picture is stored with the current path as its name. Any failure
                // is caught, shown as a message, and nothing is saved.
                var bmImage = new WriteableBitmap(bitmapImage);
                MemoryStream saveStream = new MemoryStream();
                bmImage.SaveJpeg(saveStream, bmImage.PixelWidth, bmImage.PixelHeight, 0, 80);
                using (MediaLibrary mediaLibrary = new MediaLibrary())
                {
                    mediaLibrary.SavePicture(imageSource, saveStream.ToArray());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void initTimer()
        {
            // A System.Threading.Timer fires on a pool thread every 1000 ms, the first time at
            // once. Any previous timer is disposed, so only one drives the slideshow.
            if (slideshow)
            {
                if (stateTimer != null)
                {
                    stateTimer.Dispose();
                }
                TimerCallback timerDelegate = new TimerCallback(CheckTime);
                stateTimer = new Timer(timerDelegate, this, 0, 1000);
                // The count is reset after the timer starts. Ticks change it only on the UI
                // thread, which is busy running this method, so the first tick sees 0.
                timer = 0;
            }
        }

        public void CheckTime(Object stateInfo)
        {
            // The flag is checked on every tick, so turning the slideshow off pauses advancing
            // without stopping the timer. Turning it back on resumes from the held count.
            if (slideshow)
            {
                // Ticks are marshalled to the UI thread because Next_Click touches page controls.
                // Ticks at 0, 1, 2, 3 and 4 s raise the count to 5, so the image advances about
                // four seconds after initTimer, and Next_Click's own initTimer starts the next
                // cycle.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    timer++;

                    if (timer >= maxTimer)
                    {
                        Next_Click(null, null);
                    }
                });
            }
        }

        private void updateSlideShow(object sender, EventArgs e)
        {
            // Only the flag and the menu text change here. The running timer, if any, is kept.
            slideshow = !slideshow;
            if (slideshow)
            {
                (this.ApplicationBar.MenuItems[0] as ApplicationBarMenuItem).Text = "Stop slide shows";
            }
            else
            {
                (this.ApplicationBar.MenuItems[0] as ApplicationBarMenuItem).Text = "Start slide shows";
            }
        }

        /// <summary>
        /// The page reads the licence only in its constructor, so the trial layout is fixed for the
        /// life of the page.
        /// </summary>
        private bool IsTrial()
        {
            return licenseInfo.IsTrial();
        }

        private void upgrade(object sender, EventArgs e)
        {
            detailTask.Show();
        }
    }
}
