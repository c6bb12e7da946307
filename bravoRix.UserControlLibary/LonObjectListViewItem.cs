/*
 * A ListViewItem that adds no members or behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace bravoRix
{
    public class LonObjectListViewItem : ListViewItem
    {
        public LonObjectListViewItem()
        {
        }
    }
}
