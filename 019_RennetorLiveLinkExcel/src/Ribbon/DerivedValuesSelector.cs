/*
 * Supplies the captions, icon and two parallel lists that DerivedValuesForm displays, then opens
 * that form from Execute. NamesList is the array handed to the constructor, while TagsList is
 * rebuilt from the model's numerical results on every read. IsSelected becomes true only when the
 * form closes with OK. This class never assigns NamesListSelectedSingle itself, so the chosen
 * index is whatever was set on that property from outside.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using Rennetor.LiveLink.Excel.Ribbon.Properties;

namespace Rennetor.LiveLink.Excel.Ribbon
{
  using Excel = Microsoft.Office.Interop.Excel;
    /// <summary>
    /// Lets the user specify derived values to see their evaluation.
    /// </summary>
    public class DerivedValuesSelector : IDerivedValuesSelector, ICommand
    {
        private readonly ILocalisationResolver _Localisation;
        private readonly string[] _NamesList;
        
        private readonly IRennetorModelService _RennetorModelService;

        public string Title
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.Localize("Derived_values");
                }
                return string.Empty;
            }
        }
        public Icon FormIcon
        {
            get
            {
                // Each read creates a new HICON from the resource bitmap and wraps it in a new
                // Icon, so callers get a fresh object on every access.
                return Icon.FromHandle(Resources.llexcel_dice.GetHicon());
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

        public string DerivedValuesLabel
        {
            get
            {
                if (_Localisation != null)
                {
                    // Appends a colon to the localized text, so a resolved value of "X" becomes
                    // "X:".
                    return String.Format("{0}:", _Localisation.Localize("Derived_values_nodes"));
                }
                return string.Empty;
            }
        }

        public string[] NamesList { get { return _NamesList; } }
        public string[] TagsList { 
            get {
                // Each read queries the model again, with one numerical(t) lookup per tag to test
                // its "data" string, so the result reflects the model at call time. Without a
                // model service it yields an empty array rather than null.
                if (_RennetorModelService != null)
                {
                    // The filter of GetNames, so rows in TagsList line up with NamesList, since the
                    // form uses one selection index for both.
                    return _RennetorModelService.Model.result().numerical().tags().Where(t => !t.StartsWith("internal_") && _RennetorModelService.Model.result().numerical(t).getString("data") != "none").ToArray();
                }
                return new string[0];
            } 
        }
        public SelectionMode NamesListSelectionMode
        {
            get { return SelectionMode.One; }
        }
        public int NamesListSelectedSingle { get; set; }
        public IDialogProperties DialogProperties { get; private set; }
        
        public bool IsSelected { get; private set; }

        /// <summary>
        /// All four arguments are required, and a null one throws ArgumentNullException. The names
        /// array is stored by reference, so later changes to the caller's array show through
        /// NamesList.
        /// </summary>
        public DerivedValuesSelector(ILocalisationResolver localisation,
            IDialogProperties dialogProperties, string[] namesList, 
            IRennetorModelService rennetorModelService)
        {
            if (localisation == null) throw new ArgumentNullException("localisation");
            if (dialogProperties == null) throw new ArgumentNullException("dialogproperties");
            if (namesList == null) throw new ArgumentNullException("nameslist");
            if (rennetorModelService == null) throw new ArgumentNullException("rennetorModelService");

            _Localisation = localisation;

            DialogProperties = dialogProperties;
            _NamesList = namesList;
            _RennetorModelService = rennetorModelService;
        }
        public void Execute()
        {
                // The form receives this instance to read its captions and lists, and it is
                // disposed when it closes. Once IsSelected is true, no later call sets it back to
                // false.
                using (var dlg = new DerivedValuesForm(this))
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        IsSelected = true;
                    }
                }
        }

    }
}
