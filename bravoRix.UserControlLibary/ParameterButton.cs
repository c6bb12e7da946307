/*
 * A Button that holds an IOpdParameter in the Parameter dependency property, which defaults to
 * null, so a parameter can be assigned or bound to it; the button's own code never reads it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace bravoRix
{
    public class ParameterButton : Button
    {
        public ParameterButton()
            : base()
        {
        }

        #region OwnType        
        /// <summary>
        /// Supplies the owner type for the static registration below.
        /// </summary>
        private static Type GetOwnType()
        {
            return typeof(ParameterButton);
        }
        #endregion

        #region Parameter
        public IOpdParameter Parameter
        {
            get
            {
                return (IOpdParameter)GetValue(ParameterProperty);
            }
            set
            {
                SetValue(ParameterProperty, value);
            }
        }
        private static readonly DependencyProperty ParameterProperty
            = DependencyProperty.Register("Parameter", typeof(IOpdParameter), GetOwnType(),
            new PropertyMetadata(null));
        #endregion

    }
}
