using System.Windows;
using System.Windows.Controls;

namespace bravoRix
{
    /// <summary>
    /// Eine ComboBox zur Einstellung eines Parameters(parameterBinding/boundTo)
    /// 
    /// Wenn sich der Wert des Parameters ändert so wird der "richtige" Wert in der Auswahlliste angezeigt
    /// z.B:   In einer dynamischen Therapie werden mehrere Parameter verändert, Z.B. bei der ACV+. Da der Anwender diese Werte sieht, muss eine entsprechende Anzeige 
    /// erfolgen.
    /// => Ist der PendingWert eines Parameters "ausgeblendet" oder es gibt ihn nicht in der ComboBox, so wird der Wert "Manual" oder "Invalid" angezeigt.
    /// Den Wert "Manual" im Control gibt es im Lungosys nur im Bezug zu den Parametern Frequenz und I:E Verhältnis (nicht kontinuierliche Beatmungsarten)
    /// Der Wert "Invalid" wird immer angezeigt, wenn ein Wert überhaupt nicht angezeigt werden kann(wenn der CurrentWert z.B. nicht mit den in der Liste enthaltene Werten übereinstimmt, wird nicht anzuzeigen sein). 
    /// </summary>
    public class ParameterComboBox : System.Windows.Controls.ComboBox, IParameterControl
    {
        /// <summary>
        /// Private backing event, exposed only through the explicit
        /// IParameterControl.OnValueChanged, so subscribers must go through the interface.
        /// </summary>
        private event OnValueChangedEventHandler ValueChangedEvent;
        event OnValueChangedEventHandler IParameterControl.OnValueChanged
        {
            add { this.ValueChangedEvent += value; }
            remove { this.ValueChangedEvent -= value; }
        }

        private bool suppressOnValueChangedEvent = false;

        private static System.Type GetOwnType()
        {
            return typeof(ParameterComboBox);
        }

        #region DependencyProperties
        private static readonly DependencyProperty ParameterProperty =
             DependencyProperty.Register("Parameter", typeof(IOpdParameter), GetOwnType(),
             new PropertyMetadata(null));
        
        private static readonly DependencyProperty DecimalPlacesProperty =
             DependencyProperty.Register("DecimalPlaces", typeof(int), GetOwnType(),
             new PropertyMetadata(0));
        #endregion DependencyProperties

        #region Properties
        public void OnValueChanged()
        {
            // Nothing is raised while SuppressOnValueChangedEvent is set, so callers can update
            // the control programmatically without reporting a user change.
            if (!this.suppressOnValueChangedEvent && this.ValueChangedEvent != null)
            {
                this.ValueChangedEvent(this, new ParameterControlEventArgs(this, this.Parameter));
            }
        }

        public bool SuppressOnValueChangedEvent
        {
            get { return this.suppressOnValueChangedEvent; }
            set { this.suppressOnValueChangedEvent = value; }
        }

        private ParameterNumUpDown _parameterNumUpDown = null;
        public ParameterNumUpDown ParameterNumUpDown
        {
            set { this._parameterNumUpDown = value; }
            get { return this._parameterNumUpDown; }
        }

        private System.Windows.Controls.StackPanel _stackPanelNumUpDown = null;
        public System.Windows.Controls.StackPanel StackPanelNumUpDown
        {
            set { this._stackPanelNumUpDown = value; }
            get { return this._stackPanelNumUpDown; }
        }

        public IOpdParameter Parameter
        {
            set { this.SetValue(ParameterProperty, value); }
            get { return (IOpdParameter)this.GetValue(ParameterProperty); }
        }
        
        public int DecimalPlaces
        {
            set { this.SetValue(DecimalPlacesProperty, value); }
            get { return (int)this.GetValue(DecimalPlacesProperty); }
        }
        #endregion Properties

        #region Events
        /// <summary>
        /// Every selection change, including ones made by SetItemByValue, writes the item value
        /// back to the parameter as pending, except for a UserDefined item, so selecting
        /// programmatically is not read-only.
        /// </summary>
        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            ParameterComboBoxItem item = this.SelectedItem as ParameterComboBoxItem;
            
            if (item != null)
            {
                if (this.Parameter != null)
                {
                    // Value and Invalid items push their Value as the pending value. A UserDefined
                    // item only stands for a value that is not listed, as SetItemByValue selects
                    // it, so its placeholder Value is not written.
                    if (item.ItemType != ParameterComboBoxItem.ParameterComboBoxItemTypes.UserDefined)
                    {
                        this.Parameter.ValueDoublePending = item.Value;
                    }
                }
                else if (this.ParameterNumUpDown != null)
                {
                    switch (item.ItemType)
					{
                        // Fixed entries and the invalid entry lock the linked field and show the
                        // item's value in it; Convert.ToDecimal throws OverflowException for
                        // values outside the decimal range.
                        case ParameterComboBoxItem.ParameterComboBoxItemTypes.Value:
                        case ParameterComboBoxItem.ParameterComboBoxItemTypes.Invalid:
                            this.ParameterNumUpDown.IsEnabled = false;
                            this.ParameterNumUpDown.Value = System.Convert.ToDecimal(item.Value);
                            break;
                        // Only the user-defined entry unlocks the linked field for free input.
                        case ParameterComboBoxItem.ParameterComboBoxItemTypes.UserDefined:
                            this.ParameterNumUpDown.IsEnabled = true;

                            if (this.ParameterNumUpDown.Parameter != null)
                            {
                                // An invalid current value takes precedence: the field is seeded
                                // with the default; otherwise an invalid pending value falls back
                                // to the current value. If neither is invalid, the field keeps its
                                // value.
                                if (this.ParameterNumUpDown.Parameter.IsValueCurrentInvalid)
                                {
                                    this.ParameterNumUpDown.Value = System.Convert.ToDecimal(this.ParameterNumUpDown.Parameter.ValueDoubleDefault);
                                }
                                else if (this.ParameterNumUpDown.Parameter.IsValuePendingInvalid)
                                {
                                    this.ParameterNumUpDown.Value = System.Convert.ToDecimal(this.ParameterNumUpDown.Parameter.ValueDoubleCurrent);
                                }
                            }
                            break;
					}
                }
            }
        }

        #endregion Events

        #region Methods

        /// <summary>
        /// Anzeigen des aktuellen Wertes
        /// Examples:
        ///   Parameter.ValueDoubleCurrent = 3000 -> Item.Value = 3000, Item.Content = "3000"
        ///   Parameter.ValueDoubleCurrent = 0.1538 -> Item.Value = 0.1538, Item.Content = "1 : 6,5"
        /// </summary>
        public void UpdateControl()
        {
            if (this.Parameter != null)
            {
                // Shows the pending value, not the current one, so an edit that is not yet applied
                // is already reflected.
                this.SetItemByValue(this.Parameter.ValueDoublePending);
            }
            else if (this.ParameterNumUpDown != null)
            {
                // The decimal to double cast can lose precision, which can make the exact ==
                // lookup in SetItemByValue miss a listed value.
                this.SetItemByValue((double)this.ParameterNumUpDown.Value);
            }
        }
        
        /// <summary>
        /// Setzen Item-Wert des ungültigen Wertes ("Invalid") auf die aktuelle Einstellung.
        /// </summary>
        /// <remarks>
        /// Der Wert von Item "Invalid" soll immer mit dem ungültigen Wert des Parameters übereinstimmen. 
        /// Es gibt Controls, die ein Parameter per Konstruktor mitgegeben bekommen und andere nicht.
        /// Über diese Parameter können wir den Parameter "Invalid"-Wert immer wieder setzen so dass die Oberfläche aktualisiert wird.
        /// </remarks>
        public void SetValueForInvalidItem()
        {
            ParameterComboBoxItem invalidItem = null;
            // Only the first item of type Invalid is updated; any further Invalid items keep their
            // values.
            foreach (object item in this.Items)
            {
                ParameterComboBoxItem comboboxItem = item as ParameterComboBoxItem;
                
                if ((comboboxItem != null) && (comboboxItem.ItemType == ParameterComboBoxItem.ParameterComboBoxItemTypes.Invalid))
                {
                    invalidItem = comboboxItem;
                    break;
                }
            }

            if (invalidItem != null)
            {
                // Same precedence as elsewhere: the combo box's own Parameter first, then the
                // linked field's parameter. With neither, the item's value is left unchanged.
                if (this.Parameter != null)
                {
                    invalidItem.Value = this.Parameter.ValueDoubleInvalid;
                }
                else if ((this.ParameterNumUpDown != null) && (this.ParameterNumUpDown.Parameter != null))
                {
                    invalidItem.Value = this.ParameterNumUpDown.Parameter.ValueDoubleInvalid;
                }
            }
        }

        /// <summary>
        /// Gibt den Content des dem übergebenenWert zugehörigen ComoBoxItems zurück.
        /// </summary>
        /// <param name="value">Double-Wert des zugehörigen ComoBoxItems</param>
        /// <returns>Content des zugehörigen ComoBoxItems</returns>
        /// <remarks>Wird dieser Wert aus dem ComboBoxItem geholt, so wird ja auch der für die aktuelle Sprache entsprechende Wert zurückgegeben.</remarks>
        public string GetContentByItemValue(double value)
        {
            string sText = string.Empty;
            // The foreach casts every entry to ParameterComboBoxItem, so an entry of any other
            // type throws InvalidCastException. Values are matched exactly; if none match, or the
            // matching item's Content is not a string, the result is empty or null.
            foreach (ParameterComboBoxItem item in this.Items)
            {
                if(item.Value == value)
                {
                    sText = item.Content as string;
                    break;
                }
            }
            return sText;
        }
        #endregion Methods

         #region Private Methods        
        private void SetItemByValue(double value)
        {
            //wird der value nicht gefunden, so wird der Wert in den UserDefinedWert mit Wert 8000/8001 gesetzt
            ParameterComboBoxItem userDefinedItem = null;
            bool itemFound = false;
            // Hidden items are skipped both for the match and as fallback, so hiding an entry
            // removes it from selection by value.
            foreach (object item in this.Items)
            {
                ParameterComboBoxItem comboboxItem = item as ParameterComboBoxItem;
                if ((comboboxItem != null) && (comboboxItem.Visibility == Visibility.Visible))
                {
                    // Exact double equality: 0.1538 does not match an item holding 0.15380001. The
                    // first visible match wins.
                    if (comboboxItem.Value == value)
                    {
                        comboboxItem.IsSelected = true;
                        itemFound = true;
                        break;
                    }
                    else if (comboboxItem.ItemType == ParameterComboBoxItem.ParameterComboBoxItemTypes.UserDefined)
                    {
                        // Without break, the last visible UserDefined item before the match (or in
                        // the whole list) becomes the fallback.
                        userDefinedItem = comboboxItem;
                    }
                }
            }

            if (!itemFound)
            {
                // If no value matches and there is no visible UserDefined item, the previous
                // selection stays. The Invalid item is never chosen here except by exact value
                // match.
                if (userDefinedItem != null)
                {
                    userDefinedItem.IsSelected = true;
                }
            }
        }




        
        #endregion Privat Methods        
    }
}
