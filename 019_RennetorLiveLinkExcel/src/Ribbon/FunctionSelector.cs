/*
 * Offers a single-choice list of function names through a SelectBox dialog and records which entry
 * the user confirmed. Execute shows the dialog and, on OK, copies the dialog's selected index into
 * SelectedName. IsSelected then reports whether that index is a real entry. Captions are localized
 * and fall back to empty strings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using Rennetor.LiveLink.Excel.Ribbon.Properties;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public class FunctionSelector : IFunctionSelector, ICommand
    {
        private readonly ILocalisationResolver _Localisation;
        
        public string[] NamesList { get; private set; }

        /// <summary>
        /// Holds the position in NamesList of the chosen function, not its text, and stays 0 until
        /// a dialog is confirmed.
        /// </summary>
        public int SelectedName { get; private set; }

        public bool IsSelected { get; private set; }

        public Icon FormIcon
        {
            get
            {
                return Icon.FromHandle(Resources.llexcel_dice.GetHicon());
            }
        }
        public string Title
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.LocalizeAndCapitalize("Functions",false);
                }
                return string.Empty;
            }
        }

        public string OkButton
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.Localize("OK");
                }
                return string.Empty;
            }
        }
 
        public string CancelButtonText
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.Localize("Cancel");
                }
                return string.Empty;
            }
        }


        public SelectionMode NamesListSelectionMode
        {
            get { return SelectionMode.One; }
        }

        public FunctionSelector(ILocalisationResolver localisation, string[] namesList)
        {
            if (localisation == null) throw new ArgumentNullException("localisation");
            if (namesList == null) throw new ArgumentNullException("nameslist");
            _Localisation = localisation;
            NamesList = namesList;
            // Starts false so callers see no selection until Execute completes with OK.
            IsSelected = false;
        }

        public void Execute()
        {
            // The second argument is a fixed key passed to SelectBox alongside this instance.
            using (var dlg = new SelectBox(this, "llexcelribbon_functions"))
            {

                var result = dlg.ShowDialog();
                if (result == DialogResult.OK)
                {
                    SelectedName = dlg.NamesListSelectedSingle;
                    // An index of -1 means the dialog closed with OK but nothing was chosen, so
                    // IsSelected is false while SelectedName holds -1. On Cancel both keep their
                    // previous values.
                    IsSelected = SelectedName != -1;
                }
            }
        }
    }
}
