/*
 * Holds the bindable data for the artist list. ItemViewModel keeps four strings and raises
 * PropertyChanged for a property only when its setter gets a value different from the current one,
 * so bound views refresh only on real changes. DeepZoomItemViewModel is a plain holder of three
 * strings with no change notification, so views bound to it see only the values present when the
 * binding is made.
 */
using System.ComponentModel;

namespace ArtLove
{
    public class ItemViewModel : INotifyPropertyChanged
    {
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // String comparison is by value, so assigning the same text again raises no event.
                if (value != _name)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        private string _lineTwo;
        public string LineTwo
        {
            get
            {
                return _lineTwo;
            }
            set
            {
                if (value != _lineTwo)
                {
                    _lineTwo = value;
                    NotifyPropertyChanged("LineTwo");
                }
            }
        }

        private string _lineThree;
        public string LineThree
        {
            get
            {
                return _lineThree;
            }
            set
            {
                if (value != _lineThree)
                {
                    _lineThree = value;
                    NotifyPropertyChanged("LineThree");
                }
            }
        }

        private string _avatar;
        public string avatar
        {
            get
            {
                return _avatar;
            }
            set
            {
                if (value != _avatar)
                {
                    _avatar = value;
                    // The name passed must match the property's spelling exactly, lowercase
                    // included, or bindings to avatar will not refresh.
                    NotifyPropertyChanged("avatar");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            // PropertyChanged is null while nothing is subscribed, so raising it without this
            // check would throw.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

namespace DeepZoomWP7Beta
{
    public class DeepZoomItemViewModel
    {
        public string Title { get; set; }

        public string Dzi { get; set; }

        public string ButtonImage { get; set; }
    }
}
