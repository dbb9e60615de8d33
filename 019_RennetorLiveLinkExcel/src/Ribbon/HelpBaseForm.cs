using System.Windows.Forms;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Base form for Rennetor dialogs and forms.
    /// </summary>
    public class HelpBaseForm : Form
    {
        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public HelpBaseForm()
        {

        }
        
        /// <summary>
        /// Argumentized constructor
        /// </summary>
        /// <param name="topicMarker">Marker to connect the form to a particular associated help item</param>
        public HelpBaseForm(string topicMarker)
        {
            // Only this constructor shows the title-bar help button. Forms built with the default
            // constructor get no help handling.
            HelpButton = true;
            // The lambda captures topicMarker, so every click opens the same help topic for this
            // form instance.
            this.HelpButtonClicked += (s, o) => { this.ShowHelp(topicMarker); };
        }
        #endregion  

        #region Private methods
        private void ShowHelp(string topicMarker)
        {
            // This depends on the add-in's global ribbon being available when the user clicks
            // help.
            Globals.ThisAddIn.LiveLinkRibbon.ShowHelp(topicMarker);
        }
        #endregion
    }
}
