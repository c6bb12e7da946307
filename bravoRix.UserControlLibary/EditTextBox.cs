/*
 * A TextBox that, while UseRegex is true, rejects any edit whose resulting text contains
 * characters outside an allowed set. Each change is checked after the base handler has run.
 * Accepted text is remembered in oldText. A rejected edit restores that text and moves the caret
 * to where the change began. While UseRegex is false nothing is filtered and oldText is not
 * updated.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace bravoRix
{
    public class EditTextBox : TextBox
    {
        /// <summary>
        /// Accepts letters, digits, underscore, whitespace and the listed punctuation; the * also
        /// lets the empty string match.
        /// </summary>
        private Regex myRegex = new Regex(@"^[\d\w\s""\.\:\(\)_\-\[\]\+\\\/\$\&\%\!\*\,\;\?\#\=]*$");        
        private string oldText = string.Empty;
        public EditTextBox()
            : base()
        {

        }

        #region OwnType        
        private static Type GetOwnType()
        {
            return typeof(EditTextBox);
        }
        #endregion

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            if (UseRegex)
            {
                if (myRegex.IsMatch(this.Text))
                {
                    oldText = this.Text;
                }
                else
                {
                    // First throws when the change list is empty; then the caret stays wherever
                    // the reset leaves it.
                    TextChange change = null;
                    try
                    {
                        change = e.Changes.First<TextChange>();
                    }
                    catch
                    {
                        change = null;
                    }

                    // Assigning Text raises OnTextChanged again, and oldText always passes the
                    // check, so the reset does not loop; typing '<' after 'abc' restores 'abc'
                    // with the caret at 3.
                    this.Text = oldText;

                    if (change != null)
                    {
                        this.SelectionStart = change.Offset;
                    }
                }
            }
        }

        #region UseRegex
        public bool UseRegex
        {
            get
            {
                return (bool)GetValue(UseRegexProperty);
            }
            set
            {
                SetValue(UseRegexProperty, value);
            }
        }
        private static readonly DependencyProperty UseRegexProperty
            = DependencyProperty.Register("UseRegex", typeof(bool), GetOwnType(), 
            new PropertyMetadata(false));
        #endregion    
    }
}
