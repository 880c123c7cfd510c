/*
 * Holds the collection the artist list binds to and fills it from a loaded PainterList in one
 * pass. Items is created empty in the constructor, so bindings can attach before LoadData runs,
 * and ObservableCollection reports each added row to them.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ArtLove;

namespace ArtLove
{
    public class MainViewModel : INotifyPropertyChanged
    {
        public MainViewModel()
        {
            this.Items = new ObservableCollection<ItemViewModel>();
        }

        public ObservableCollection<ItemViewModel> Items { get; private set; }

        private string _sampleProperty = "Sample Runtime Property Value";
        public string SampleProperty
        {
            get
            {
                return _sampleProperty;
            }
            set
            {
                if (value != _sampleProperty)
                {
                    _sampleProperty = value;
                    NotifyPropertyChanged("SampleProperty");
                }
            }
        }

        public bool IsDataLoaded
        {
            get;
            private set;
        }

        /// <summary>
        /// Copies each painter in order: title to Name, year to LineTwo, dataFile to LineThree, and
        /// image prefixed with "/Data/", so image "a.jpg" becomes avatar "/Data/a.jpg". Items is
        /// not cleared, so each call appends the whole list again. IsDataLoaded becomes true after
        /// the first call.
        /// </summary>
        public void LoadData(PainterList painterList)
        {
            for (var i = 0; i < painterList.Count; i++)
            {
                var item = painterList[i];
                var newItem = new ItemViewModel() { Name = item.title, LineTwo = item.year, LineThree = item.dataFile, avatar = "/Data/" + item.image };

                Items.Add(newItem);
            }
            this.IsDataLoaded = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            // Copying to a local keeps the null check and the call on the same delegate if a
            // handler is removed in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
