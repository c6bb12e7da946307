using System.Windows.Controls;

namespace bravoRix
{
    /// <summary>
    /// Button whose caption is set through Text. Configuration.ResourcesToVisual finds it by the
    /// type name "MenuButton" and sets Text to localise it.
    /// </summary>
    public class MenuButton : Button
    {
        public MenuButton()
            : base()
        {
        }

        #region Text
        /// <summary>
        /// Caption of the button. Reads the content as string (null if the content is no string);
        /// setting it replaces the content.
        /// </summary>
        public string Text
        {
            get
            {
                return this.Content as string;
            }
            set
            {
                this.Content = value;
            }
        }
        #endregion
    }
}
