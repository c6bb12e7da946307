using System.Windows;
using System.Windows.Input;

namespace bravoRix
{
    /// <summary>
    /// Eine ComboBoxItem einer ParamterComboBox. 
    /// </summary>
    public class ParameterComboBoxItem : System.Windows.Controls.ComboBoxItem
    {
        private static System.Type GetOwnType()
        {
            return typeof(ParameterComboBoxItem);
        }

        public ParameterComboBoxItem()
            : base()
        { }

        #region DependencyProperties

        /// <summary>
        /// The default of -99999.0 is a plain sentinel; an item left at it only matches a setting
        /// that is exactly -99999.0, because SetItemByValue compares with ==.
        /// </summary>
        private static readonly DependencyProperty ValueProperty =
             DependencyProperty.Register("Value", typeof(double), GetOwnType(),
             new PropertyMetadata(-99999.0));

        private static readonly DependencyProperty LanguageKeyProperty =
             DependencyProperty.Register("LanguageKey", typeof(string), GetOwnType(),
             new PropertyMetadata(string.Empty));

        private static readonly DependencyProperty ContentDesignProperty =
             DependencyProperty.Register("ContentDesign", typeof(ContentDesignTypes), GetOwnType(),
             new PropertyMetadata(ContentDesignTypes.OnlyText));

        /// <summary>
        /// Items default to ParameterComboBoxItemTypes.Value, so only items marked UserDefined or
        /// Invalid take part in the fallback and invalid-value handling of ParameterComboBox.
        /// </summary>
        private static readonly DependencyProperty ItemTypeProperty =
             DependencyProperty.Register("ItemType", typeof(ParameterComboBoxItemTypes), GetOwnType(),
             new PropertyMetadata(ParameterComboBoxItemTypes.Value));
        #endregion DependencyProperties

        #region Properties
        /// <summary>
        /// Der zu der ParameterComboBoxItem zugehörige Wert
        /// </summary>
        public double Value
        {
            set { this.SetValue(ValueProperty, value); }
            get { return (double)this.GetValue(ValueProperty); }
        }

        /// <summary>
        /// Der LanguageKey für diesen Wert. 
        /// In der Language-Datei(Luc02_XX.lan) stehen die Strings, die für die jeweilige Sprache angezeigt werden sollen.
        /// Zu jedem String gibt es einen Key; Anhand dieses Keys kann der String dann angefordert werden.
        /// </summary>
        public string LanguageKey
        {
            set { this.SetValue(LanguageKeyProperty, value); }
            get { return (string)this.GetValue(LanguageKeyProperty); }
        }

        /// <summary>
        /// Gibt an, wie der Value in diesem Item angezeigt wird.
        /// </summary>
        public ContentDesignTypes ContentDesign
        {
            set { this.SetValue(ContentDesignProperty, value); }
            get { return (ContentDesignTypes)this.GetValue(ContentDesignProperty); }
        }

        /// <summary>
        ///  Das ParameterComboBoxItem kann auch einen speziellen Zweck erfüllen 
        /// Z.B. die Auswahl "User defined" 
        /// oder "Cuurent is invalid". 
        /// Wird in diesem Fall der Value beschrieben, so ist das der Value, der z.Zt. angezeigt, aber von anderen Wert überschrieben wird.
        /// Zum Beispiel "Manual" mit dem Wert 8000 (für eine kontinuierlliche Beatmung mit "einer Manuellen Atemfrequenz" von 8000B/m) 
        /// oder "Invalide" mit dem Wert 8001 wenn der Wert Ungültig ist.
        /// </summary>
        public ParameterComboBoxItemTypes ItemType
        {
            set { this.SetValue(ItemTypeProperty, value); }
            get { return (ParameterComboBoxItemTypes)this.GetValue(ItemTypeProperty); }
        }

        #endregion Properties

        /// <summary>
        /// Runs on mouse up only when the clicked item is already selected, so re-clicking the
        /// current entry still raises the parameter's change event even though SelectionChanged
        /// does not fire for it.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);

            if (this.IsSelected)
            {
                // Parent is only a ParameterComboBox when the item is declared directly in its
                // Items; for generated or templated items the cast gives null and nothing is
                // raised.
                ParameterComboBox paramComboBox = this.Parent as ParameterComboBox;

                if (paramComboBox != null)
                {
                    // The combo box's own Parameter takes precedence; the linked
                    // ParameterNumUpDown's parameter is used only when the combo box has none.
                    if (paramComboBox.Parameter != null)
                    {
                        paramComboBox.Parameter.RaiseParameterValueChangedEvent();
                    }
                    else if ((paramComboBox.ParameterNumUpDown != null) && (paramComboBox.ParameterNumUpDown.Parameter != null))
                    {
                        paramComboBox.ParameterNumUpDown.Parameter.RaiseParameterValueChangedEvent();
                    }
                }
            }
        }
        
        #region enum region 
        /// <summary>
        /// The numeric values are explicit, so OnlyFormattedValue stays at -1 and OnlyText at 0
        /// even if members are reordered.
        /// </summary>
        public enum ContentDesignTypes
        {
            OnlyFormattedValue = -1,
            OnlyText = 0,
            TextAndValue = 1,
			TextAndValueToMinute = 2,
        }

        public enum ParameterComboBoxItemTypes
        {
            Value,
            UserDefined,
            Invalid,
            SpecialText
        };
        #endregion
    }
}
