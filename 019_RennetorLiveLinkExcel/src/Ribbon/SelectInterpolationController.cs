/*
 * Links the interpolation dialog view to an InterpolationSelector command. Bind, called from the
 * constructor, fills the view from the selector and turns empty dataset or parameter lists into
 * disabled controls. Changing the dataset looks up its sweep information and rebuilds the
 * parameter list. The range button lets the user pick cells and shows their address. OnOkClick
 * copies the trimmed texts, the chosen tag and the parameter index back to the selector. Every
 * handler casts the command to InterpolationSelector, so any other command type fails with a
 * NullReferenceException.
 */
using System;
using System.Diagnostics;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Microsoft.Office.Interop.Excel;


namespace Rennetor.LiveLink.Excel.Ribbon
{

    /// <summary>
    ///   The controller for the Selectinterp View
    /// </summary>
    public class SelectInterpolationController : IFormController
    {
        /// <summary>
        ///   The view
        /// </summary>
        private readonly ISelectInterpView _View;

        /// <summary>
        ///   The command
        /// </summary>
        private readonly ICommand _Command;

        /// <summary>
        ///   Initializes a new instance of the <see cref="SelectInterpolationController" /> class.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="command">The command.</param>
        /// <exception cref="System.ArgumentNullException">
        ///   selectinterpview
        ///   or
        ///   command
        /// </exception>
        public SelectInterpolationController(ISelectInterpView view, ICommand command)
        {
            if (view == null)
            {
                throw new ArgumentNullException("selectinterpview");
            }

            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _View = view;
            _Command = command;

            Bind();
        }

        /// <summary>
        ///   Binds this instance.
        /// </summary>
        public void Bind()
        {

            InterpolationSelector interpolationSelector = _Command as InterpolationSelector;

            _View.Title = interpolationSelector.Title;
            _View.OkButton = interpolationSelector.OkButton;
            _View.CancelButtonText = interpolationSelector.CancelButtonText;
            _View.CoordinatesLabel = interpolationSelector.CoordinatesLabel;
            _View.DataSetLabel = interpolationSelector.DataSetLabel;
            _View.Expression = interpolationSelector.Expression;
            _View.ExpressionLabel = interpolationSelector.ExpressionLabel;
            _View.FormIcon = interpolationSelector.FormIcon;
            _View.InterpolationText = interpolationSelector.InterpolationText;
            _View.ParameterLabel = interpolationSelector.ParameterLabel;
            _View.SelectRangeText = interpolationSelector.SelectRangeText;
            _View.Range = interpolationSelector.Range;
            // A null parameter list becomes an empty array, so the Length checks below always have
            // an array to read.
            _View.ParamSet = interpolationSelector.ParamSet ?? new string[] {};
            // The view's own ParamSet is read back here. An empty list, including a null one
            // replaced above, leaves the parameter box disabled.
            _View.ParamSetEnabled = _View.ParamSet.Length > 0 ? true : false;
            _View.ParamSetSelected = interpolationSelector.ParamSetSelected;
            _View.CurrentDataSet = interpolationSelector.CurrentDataSet;
            _View.DataSet = interpolationSelector.DataSet ?? new string[] { };
            _View.DataSetSelected = interpolationSelector.DataSetSelected;
            _View.DataSetEnabled = _View.DataSet.Length > 0 ? true : false;
            _View.IncludeHeader = interpolationSelector.IncludeHeader;
            _View.IncludeHeaderCheckboxText = interpolationSelector.IncludeHeaderCheckboxText;
        }

        /// <summary>
        ///   Dataset the selected index changed.
        /// </summary>
        public void OnDataSetSelectedIndexChanged()
        {

            var interpolationSelector = _Command as InterpolationSelector;
            // The view's selected index is used as a position in Tags. It must be a valid index,
            // so the dataset list and Tags need the same order and length.
            interpolationSelector.CurrentDataSet = interpolationSelector.Tags[_View.DataSetSelected];
            interpolationSelector.ParameterSweepInfo.GetSweepInfo(interpolationSelector.CurrentDataSet);
            // Without sweep strings the list holds a single empty entry with no selection (-1) and
            // is disabled. Otherwise the first parameter (index 0) is preselected.
            if (interpolationSelector.ParameterSweepInfo.ParamStrings == null)
            {
                interpolationSelector.ParamSet = new[] { "" };
                interpolationSelector.ParamSetSelected = -1;
                interpolationSelector.ParamSetEnabled = false;
            }
            else
            {
                interpolationSelector.ParamSet = interpolationSelector.ParameterSweepInfo.ParamStrings;
                interpolationSelector.ParamSetEnabled = true;
                interpolationSelector.ParamSetSelected = 0;
            }

            // The view is refreshed from the selector after the branch, so both sides end up with
            // the same list, enabled state and selection.
            _View.ParamSet = interpolationSelector.ParamSet;
            _View.ParamSetEnabled = interpolationSelector.ParamSetEnabled;
            _View.ParamSetSelected = interpolationSelector.ParamSetSelected;
        }

        /// <summary>
        ///   Ranges the button clicked.
        /// </summary>
        public void OnRangeButtonClick()
        {
            var interpolationSelector = _Command as InterpolationSelector;

            string tmp = _View.SelectRangeText;

            Range selectedrange = interpolationSelector.SelectRange();

            // Returns when no range is obtained, which leaves the text box with its earlier
            // address.
            if (selectedrange == null)
            {
                return;
            }

            tmp = interpolationSelector.GetRangeAddress(selectedrange);

            Debug.WriteLine(tmp);

            // The parent worksheet's name is only written to the debug output. It does not affect
            // what the view shows.
            object parent = selectedrange.Parent;

            Debug.WriteLine(((Worksheet)parent).Name);

            _View.SelectRangeText = tmp;
        }

        /// <summary>
        ///   Called when Ok button is clicked.
        /// </summary>
        public void OnOkClick()
        {
            var interpolationSelector = _Command as InterpolationSelector;
            // Trim requires both texts to be non-null.
            interpolationSelector.Expression = _View.Expression.Trim();
            interpolationSelector.Range = _View.SelectRangeText.Trim();
            // Needs the same valid Tags index as the dataset change handler.
            interpolationSelector.CurrentTag = interpolationSelector.Tags[_View.DataSetSelected];
            // Stores the index shifted up by one. A first entry at view index 0 is stored as 1,
            // and the no-sweep selection of -1 is stored as 0.
            interpolationSelector.ParamSetSelected = _View.ParamSetSelected + 1;
            interpolationSelector.IncludeHeader = _View.IncludeHeader;
        }
    }
}
