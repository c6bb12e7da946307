/*
 * A CheckBox that adds no members or behaviour of its own.
 */
using System.Windows.Controls;
using System.Windows;

namespace bravoRix
{
    public class LonObjectCheckBox : CheckBox
    {
        public LonObjectCheckBox()
            : base()
        {

        }
    }
}
