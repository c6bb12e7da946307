/*
 * Keeps one LonMark object's LNS object, list-view item, configuration properties and OPD
 * parameters under a fixed name, copying that name into the LNS object and from there into the
 * list item's label.
 */
using System;
using System.Windows;
using bravoRix;
using Echelon.LNS.Interop;

namespace bravoRix
{
    public class LonMarkObjectInfo
    {
        private LcaLonMarkObject _lnsLonMarkObject;
        private LonObjectListViewItem _listViewItem;
        private LnsConfigProperties _lnsConfigProperties;
        private OpdParameters _opdParameters;
       
        public LonMarkObjectInfo( string name )
        {
            Name = name;
        }

        public string Name { get; internal set; }

        public LcaLonMarkObject LnsLonMarkObject
        {
            get { return _lnsLonMarkObject; }
            set
            {
                _lnsLonMarkObject = value;
                
                // An LNS object whose Name still equals its ProgrammaticName is renamed to Name; a
                // name that already differs is kept.
                if ( _lnsLonMarkObject != null && _lnsLonMarkObject.Name == _lnsLonMarkObject.ProgrammaticName )
                {
                    _lnsLonMarkObject.Name = Name;
                }
            }
        }

        public LonObjectListViewItem ListViewItem
        {
            get { return _listViewItem; }
            set
            {
                _listViewItem = value;
                // The item is labelled and shown only if an LNS object is already set, so assign
                // LnsLonMarkObject before ListViewItem; the reverse order leaves the item's
                // content and visibility unchanged.
                if ( _listViewItem != null && _lnsLonMarkObject != null )
                {
                    _listViewItem.Content = _lnsLonMarkObject.Name;
                    _listViewItem.Visibility = Visibility.Visible;
                }
            }
        }

        public string LonMarkObjectName
        {
            // Empty string when no LNS object is attached.
            get { return _lnsLonMarkObject != null ? ( _lnsLonMarkObject as ILcaLonMarkObject ).Name : string.Empty; }
        }

        public short ObjectIndex
        {
            // Returns -1 when no LNS object is attached.
            get { return _lnsLonMarkObject != null ? ( _lnsLonMarkObject as ILcaLonMarkObject ).Index : (short)-1; }
        }

        public LnsConfigProperties LnsConfigProperties
        {
            get { return _lnsConfigProperties; }
            set { _lnsConfigProperties = value;}
        }

        public OpdParameters OpdParameters
        {
            get { return _opdParameters; }
            set { _opdParameters = value;}
        }
    }
}
