/*
 * Base state for one entry of a flat navigation tree bound to a UI, where each setter compares
 * with the stored value and notifies only on a real change. The tree shape is not stored as links:
 * depth and indent come from the dot count in Catalog, and the extension methods find parents and
 * children by catalog prefix. Properties marked XmlAttribute are written out when serialized. View
 * state such as selection, expansion, status and enabling is XmlIgnore and is not serialized.
 */
using TORVIVO.Framework;
using System;
using System.Linq;

namespace TORVIVO.ComnBidderV5
{
    public abstract class G8NavMenu : BaseSumErrorModel
    {
        /// <summary>
        /// Dotted path such as "1.2.3". It must be non-null before Level or LeftMargin is read,
        /// because counting characters over a null string throws ArgumentNullException.
        /// </summary>
        private string _Catalog;

        [System.Xml.Serialization.XmlAttribute]
        public string Catalog
        {
            get { return _Catalog; }
            set
            {
                if (string.Equals(_Catalog, value,
                      StringComparison.Ordinal))
                    return;
                _Catalog = value;
                // Level and LeftMargin are derived from Catalog and have no setters, so their
                // notifications are raised here to let bindings refresh when the catalog changes.
                RaisePropertyChanged("Level");
                RaisePropertyChanged("LeftMargin");
                RaisePropertyChanged("Catalog");
            }
        }

        private string _Title;

        [System.Xml.Serialization.XmlAttribute]
        public string Title
        {
            get { return _Title; }
            set
            {
                if (string.Equals(_Title, value,
                      StringComparison.Ordinal))
                    return;
                _Title = value;
                RaisePropertyChanged("Title");
            }
        }

        private int _Status;
        
        [System.Xml.Serialization.XmlIgnore]
        public int Status
        {
            get { return _Status; }
            set
            {
                if (_Status == value)
                    return;
                _Status = value;
                RaisePropertyChanged("Status");
            }
        }

        private bool _IsVisible = true;

        [System.Xml.Serialization.XmlAttribute]
        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                if (_IsVisible == value)
                    return;
                _IsVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }

        private bool _BindVisible = true;

        [System.Xml.Serialization.XmlIgnore]
        public bool BindVisible
        {
            get { return _BindVisible; }
            set
            {
                if (_BindVisible == value)
                    return;
                _BindVisible = value;
                RaisePropertyChanged("BindVisible");
            }
        }

        private bool _Enabled = true;

        [System.Xml.Serialization.XmlIgnore]
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                if (_Enabled == value)
                    return;
                _Enabled = value;
                RaisePropertyChanged("Enabled");
            }
        }

        private bool _AndNodeButtonVisible = false;

        [System.Xml.Serialization.XmlAttribute]
        public bool AndNodeButtonVisible
        {
            get { return _AndNodeButtonVisible; }
            set
            {
                if (_AndNodeButtonVisible == value)
                    return;
                _AndNodeButtonVisible = value;
                RaisePropertyChanged("AndNodeButtonVisible");
            }
        }

        private bool _DelNodeButtonVisible = false;

        [System.Xml.Serialization.XmlAttribute]
        public bool DelNodeButtonVisible
        {
            get { return _DelNodeButtonVisible; }
            set
            {
                if (_DelNodeButtonVisible == value)
                    return;
                _DelNodeButtonVisible = value;
                RaisePropertyChanged("DelNodeButtonVisible");
            }
        }

        /// <summary>
        /// A stored flag, not a computed one. MountChild recomputes it from the catalogs, so after
        /// catalogs change it stays stale until that runs.
        /// </summary>
        private bool _HasChild = false;

        [System.Xml.Serialization.XmlAttribute]
        public bool HasChild
        {
            get { return _HasChild; }
            set
            {
                if (_HasChild == value)
                    return;
                _HasChild = value;
                RaisePropertyChanged("HasChild");
            }
        }
        private bool _IsSelected = false;

        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                if (_IsSelected == value)
                    return;
                _IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        private bool _Expanded = false;

        [System.Xml.Serialization.XmlIgnore]
        public bool Expanded
        {
            get { return _Expanded; }
            set
            {
                if (_Expanded == value)
                    return;
                _Expanded = value;
                RaisePropertyChanged("Expanded");
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public int Level
        {
            get
            {
                // One more than the number of dots: "1" gives 1 and "1.2.3" gives 3.
                return Catalog.Count(p => p == '.') + 1;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double LeftMargin
        {
            get
            {
                // Ten units per level below the top: level 3 gives (3 - 1) * 10 = 20, and a
                // top-level entry gets 0.
                return (Level - 1) * 10;
            }
        }

        /// <summary>
        /// Starts as an empty list, so readers need no null check unless the setter assigns null.
        /// Having no XML attribute, XmlSerializer writes it as a child element.
        /// </summary>
        private GTagList<Tag> _Tags = new GTagList<Tag>();
        public GTagList<Tag> Tags
        {
            get { return _Tags; }
            set
            {
                if(object.Equals(_Tags,value))
                    return;
                this._Tags = value;
                RaisePropertyChanged("Tags");
            }
        }

        /// <summary>
        /// Protected parameterless constructor for derived types. XmlSerializer needs a
        /// parameterless constructor on each concrete type it creates.
        /// </summary>
        protected G8NavMenu() { }
      
    }

}
