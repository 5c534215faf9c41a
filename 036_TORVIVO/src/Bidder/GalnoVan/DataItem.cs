/*
 * Holds one row of up to ten text values and tells subscribers, such as a data-bound view,
 * whenever any of them is assigned. Each ColumnN property writes its own backing field and then
 * raises PropertyChanged with its own name, so a listener can refresh just that cell. There is no
 * other shared state.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TORVIVO.Bidder.GalnoVan
{
    public class DataItem : INotifyPropertyChanged
    {
        /// <summary>
        /// The backing fields start as null, so each column reads as null until it is first
        /// assigned.
        /// </summary>
        private string _Column1;
        private string _Column2;
        private string _Column3;
        private string _Column4;
        private string _Column5;
        private string _Column6;
        private string _Column7;
        private string _Column8;
        private string _Column9;
        private string _Column10;

        public string Column1
        {
            get { return _Column1; }
            set
            {
                // The event fires on every assignment, even when the new value equals the old one,
                // so listeners can see repeated notifications.
                _Column1 = value;
                // The literal must match the property name exactly, because listeners match on it;
                // if the property is renamed, this string must change too.
                OnPropertyChanged("Column1");
            }
        }

        public string Column2
        {
            get { return _Column2; }
            set
            {
                _Column2 = value;
                OnPropertyChanged("Column2");
            }
        }

        public string Column3
        {
            get { return _Column3; }
            set
            {
                _Column3 = value;
                OnPropertyChanged("Column3");
            }
        }

        public string Column4
        {
            get { return _Column4; }
            set
            {
                _Column4 = value;
                OnPropertyChanged("Column4");
            }
        }

        public string Column5
        {
            get { return _Column5; }
            set
            {
                _Column5 = value;
                OnPropertyChanged("Column5");
            }
        }

        public string Column6
        {
            get { return _Column6; }
            set
            {
                _Column6 = value;
                OnPropertyChanged("Column6");
            }
        }

        public string Column7
        {
            get { return _Column7; }
            set
            {
                _Column7 = value;
                OnPropertyChanged("Column7");
            }
        }

        public string Column8
        {
            get { return _Column8; }
            set
            {
                _Column8 = value;
                OnPropertyChanged("Column8");
            }
        }

        public string Column9
        {
            get { return _Column9; }
            set
            {
                _Column9 = value;
                OnPropertyChanged("Column9");
            }
        }

        public string Column10
        {
            get { return _Column10; }
            set
            {
                _Column10 = value;
                OnPropertyChanged("Column10");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// If a caller omits the argument, the compiler supplies the caller's member name; every
        /// setter here passes its name explicitly.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name= null)
        {
            // When nothing has subscribed, the method returns without creating an event argument.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
