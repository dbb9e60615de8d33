/*
 * Holds the state and helpers shared by ribbon dialogs that list models on the server. The
 * constructor stores the ribbon, globals and settings, then asks the builder for the
 * active-workbook, dialog, localisation and model-utility services that subclasses use.
 * PopulateAvailableModels fills a map from display text to tag and exposes its keys as
 * AvailableModels. OnOk is the action a subclass sets for the confirm step.
 * CheckIfWorkbookIsActive shows an error when no workbook is open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
  using Excel = Microsoft.Office.Interop.Excel;
    public class ModelApplicationFromServerBase
    {
        protected string[] _AvailableModels;
        protected string _CancelText;
        protected string _OkText;
        protected string _ModelListLabel;
        protected string _TitleLabel;
        protected readonly ILocalisationResolver _localisation;
        protected readonly IExcelActive _active;
        protected readonly IRibbonServiceBuilder _builder;
        protected IDialogService _dialog;
        protected readonly IModelUtil _modelUtil;
        protected readonly ILiveLinkRibbon _ribbon;
        protected readonly IExcelAddinGlobals _globals;
        protected readonly IExcelAddinSettings _settings;

        public virtual string TitleLabel { get; set; }
        public virtual string ModelListLabel { get; set; }
        public bool IsMultiSelect { get; set; }

        /// <summary>
        /// The getter localizes "Cancel" on each read and returns empty when there is no resolver;
        /// the setter only stores the value into _CancelText.
        /// </summary>
        internal string CancelText
        {
            get
            {
                if (_localisation == null)
                    return string.Empty;

                return _localisation.Localize("Cancel");
            }
            set
            {
                _CancelText = value;
            }
        }

        internal string OkText
        {
            get
            {
                if (_localisation == null)
                    return string.Empty;

                return _localisation.Localize("Ok");
            }
            set
            {
                _OkText = value;
            }
        }

        public string[] AvailableModels
        {
            get
            {
                return _AvailableModels;
            }
        }

        public virtual Action OnOk { get; set; }

        /// <summary>
        /// Maps each display string of the form "name {tag}" back to its server tag, so a list
        /// entry the user picks can be turned into the tag to act on.
        /// </summary>
        protected Dictionary<string, string> _modelsOnServer = 
            new Dictionary<string, string>();

        public ModelApplicationFromServerBase(
            IRibbonServiceBuilder builder, 
            ILiveLinkRibbon ribbon, 
            IExcelAddinGlobals globals,
            IExcelAddinSettings settings)
        {
            _ribbon = ribbon;
            _globals = globals;
            _settings = settings;
            _builder = builder;
            // These calls need _builder to be assigned first; a null builder throws at the first
            // of them.
            _active = _builder.CreateExcelActive();
            _dialog = _builder.CreateDialogService();
            _localisation = _builder.CreateLocalisationResolver();
            _modelUtil = _builder.CreateModelUtility();
        }

        /// <summary>
        /// Shows a localized error and returns false when no workbook is active, so callers can
        /// stop before going further.
        /// </summary>
        protected bool CheckIfWorkbookIsActive()
        {
            Excel.Workbook activeWorkbook = _active.GetActiveWorkbook();
            if (activeWorkbook == null)
            {
                Debug.WriteLine("No workbook is open");
                string message = 
                    _localisation.LocalizeError(
                        "A_Workbook_must_be_open_before_opening_a_RENNETOR_model");
                _dialog.ShowErrorDialog(message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Example: tag "A1" with model name "Pricing" becomes the key "Pricing {A1}", because
        /// doubled braces in the format string produce literal braces. The map is never cleared, so
        /// a key that is already present makes Add throw ArgumentException.
        /// </summary>
        protected string[] PopulateAvailableModels()
        {
            string[] tags = _modelUtil.Tags();

            foreach (string tag in tags)
            {
                string modelName = _modelUtil.ModelName(tag);
                _modelsOnServer.Add(string.Format("{0} {{{1}}}", modelName, tag), tag);
            }
            // _AvailableModels receives the display strings, while the caller gets the raw tag
            // array back.
            _AvailableModels = _modelsOnServer.Keys.Cast<string>().ToArray();

            return tags;
        }
    }
}
