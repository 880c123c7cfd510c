/*
 * Holds a fixed catalogue of eight Deep Zoom images for display. The constructor fills everything:
 * one shared base address and, for each item, a display title, a .dzi descriptor file name and an
 * address for its button picture. No member here combines the base address with the file names.
 */
using System.Collections.ObjectModel;

namespace DeepZoomWP7Beta
{
    public class DeepZoomViewModel
    {
        public DeepZoomViewModel()
        {
            // Publicly settable, so it can be replaced after construction; the Dzi values below
            // are bare file names with no host part.
            BaseUrl = "http://static.seadragon.com/content/misc/";
            // Items keep the order in which they are listed here, and ObservableCollection raises
            // change notifications if items are later added or removed.
            Items = new ObservableCollection<DeepZoomItemViewModel>
            {
                new DeepZoomItemViewModel()
                {
                    Title = "Welcome to Seadragon [89 megapixel]",
                    Dzi = "welcome-to-seadragon.dzi",
                    ButtonImage = "http://www.seadragon.com/images/gallery/welcome.png",
                },
                new DeepZoomItemViewModel()
                {
                    Title = "Carina Nebula [423 megapixel]",
                    Dzi = "carina-nebula.dzi",
                    ButtonImage = "http://www.seadragon.com/images/gallery/carinanebula.png",
                },
                new DeepZoomItemViewModel()
                {
                    Title = "Blue Marble [3.7 gigapixel]",
                    Dzi = "blue-marble.dzi",
                    ButtonImage = "http://www.seadragon.com/images/gallery/bluemarble.png",
                },
                new DeepZoomItemViewModel()
                {
                    Title = "Contoso Fixster [73 gigapixel sparse image]",
                    Dzi = "contoso-fixster.dzi",
                    ButtonImage = "http://www.seadragon.com/images/gallery/bike.png",
                },
                new DeepZoomItemViewModel()
                {
                    Title = "Milwaukee, 1898 [83 megapixel]",
                    Dzi = "milwaukee.dzi",
                    ButtonImage = "http://www.seadragon.com/images/gallery/milwaukee.png",
                },
                new DeepZoomItemViewModel()
                {
                    Title = "World-Wide Music Scene",
                    Dzi = "last-fm.dzi",
                    ButtonImage = "http://www.seadragon.com/images/gallery/lastfm.png",
                },
                new DeepZoomItemViewModel()
                {
                    Title = "Yosemite Panorama [2.1 gigapixel]",
                    Dzi = "yosemite-panorama.dzi",
                    ButtonImage = "http://www.seadragon.com/images/gallery/yosemite.png",
                },
                new DeepZoomItemViewModel()
                {
                    Title = "Angkor Wat Temple [13 megapixel]",
                    Dzi = "angkor-wat.dzi",
                    ButtonImage = "http://www.seadragon.com/images/gallery/angkorwat.png",
                },
            };
        }

        public string BaseUrl { get; set; }
        /// <summary>
        /// The setter is private, so callers cannot swap the collection itself, though they can
        /// still add, remove or reorder its contents.
        /// </summary>
        public ObservableCollection<DeepZoomItemViewModel> Items { get; private set; }
    }
}
