/*
 * Collects the interpolation choices for a modal form. The constructor reads the model's solution
 * data set tags and builds one display label per tag, then prefills the expression, range,
 * parameter set index and header flag from the comment data it is given. Execute sets the texts
 * the form needs and shows SelectInterpolationForm over this object, recording whether OK closed
 * it. The form reads and writes the public properties, and it calls SelectRange and
 * GetRangeAddress to pick the coordinates on the sheet and show them as an address.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Asks for the data set (and parameter value of a sweep), the expression and the sheet range
    /// of the coordinates to interpolate at; prefilled from the active cell's comment.
    /// </summary>
    public class InterpolationSelector : IInterpolationSelector
    {
        private readonly IRibbonServiceBuilder _Builder;
        private readonly ILocalisationResolver _Localisation;

        public InterpolationSelector(IRibbonServiceBuilder builder, IRennetorModelService rennetorModelService, IInterpolationCommentData interpolationData)
        {
            // The builder is checked first because the next line calls it, and a null builder
            // would otherwise fail there with a less clear exception.
            _Builder = builder ?? throw new ArgumentNullException("builder");
            _Localisation = builder.CreateLocalisationResolver();
            ParameterSweepInfo = new ParamSweepInfo(rennetorModelService);
            Tags = rennetorModelService.GetTags("Solution");
            // DataSet is index-aligned with Tags. Entry i shows the data set's label followed by
            // its tag in brackets: a label "L" with tag "t" gives "L (t)".
            DataSet = Tags.Select(tag => string.Format("{0} ({1})", rennetorModelService.Model.result().dataset(tag).label(), tag)).ToArray();
            // IndexOf returns -1 when the comment's data set is not among the tags, and Max turns
            // that into 0, so the first data set is preselected. With no tags at all the index is
            // also 0, which is why the next line checks Length before indexing.
            DataSetSelected = Math.Max(Array.IndexOf(Tags, interpolationData.DataSet), 0);
            CurrentDataSet = Tags.Length > 0 ? Tags[DataSetSelected] : null;
            DataSetEnabled = Tags.Length > 0;
            Expression = interpolationData.Expression ?? string.Empty;
            Range = interpolationData.Range ?? string.Empty;
            SelectRangeText = Range;
            ParamSetSelected = interpolationData.ParameterSetSelected;
            IncludeHeader = interpolationData.IncludeHeader;
            // The sweep is queried only when a data set exists. Without one, ParamSet stays null
            // and ParamSetEnabled stays false.
            if (CurrentDataSet != null)
            {
                // GetSweepInfo runs for the current data set before ParamStrings is read on the
                // next line.
                ParameterSweepInfo.GetSweepInfo(CurrentDataSet);
                ParamSet = ParameterSweepInfo.ParamStrings;
                // A null ParamStrings leaves the parameter list disabled.
                ParamSetEnabled = ParamSet != null;
            }
        }

        public string[] Tags { get; set; }
        public IParamSweepInfo ParameterSweepInfo { get; private set; }
        public bool IsSelected { get; private set; }

        public string Title { get { return _Localisation.LocalizeAndCapitalize("Interpolation", false); } }
        public string DataLabel { get { return _Localisation.Localize("Data"); } }
        public string CancelButtonText { get { return _Localisation.Localize("Cancel"); } }
        public string OkButton { get { return _Localisation.Localize("OK"); } }
        public string ParameterLabel { get { return string.Format("{0}:", _Localisation.Localize("Parameter_value")); } }
        public string ExpressionLabel { get { return string.Format("{0}:", _Localisation.Localize("Expression")); } }
        public string CoordinatesLabel { get { return string.Format("{0}:", _Localisation.Localize("Coordinates")); } }
        public string DataSetLabel { get { return string.Format("{0}:", _Localisation.Localize("Data_set")); } }
        public Icon FormIcon { get { return Icon.FromHandle(Properties.Resources.llexcel_interpolation.GetHicon()); } }

        public string[] DataSet { get; set; }
        string IInterpolationSelector.SelectRange { get; set; }
        public string SelectRangeText { get; set; }
        public string InterpolationText { get; set; }
        public string Expression { get; set; }
        public string Range { get; set; }
        public int DataSetSelected { get; set; }
        public bool DataSetEnabled { get; set; }
        public string[] ParamSet { get; set; }
        public int ParamSetSelected { get; set; }
        public bool ParamSetEnabled { get; set; }
        public string CurrentDataSet { get; set; }
        public string CurrentTag { get; set; }
        public bool IncludeHeader { get; set; }
        public string IncludeHeaderCheckboxText { get; set; }

        public void Execute()
        {
            // The flag is reset first, so a run that ends without OK never reports an earlier
            // selection.
            IsSelected = false;
            // These texts are set just before the form is built, so each Execute supplies them to
            // the new form.
            IncludeHeaderCheckboxText = _Localisation.Localize("Include_header");
            InterpolationText = _Localisation.Localize("Select_the_coordinates_to_interpolate_at");
            using (var form = new SelectInterpolationForm(this))
            {
                // Only DialogResult.OK counts as a selection. Any other way of closing the form
                // leaves IsSelected false.
                IsSelected = form.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// Lets the user point at the coordinates on the sheet; null when cancelled.
        /// </summary>
        public Range SelectRange()
        {
            // Type 8 makes Excel's InputBox ask for a cell reference, prefilled with
            // SelectRangeText. On cancel it returns a Boolean instead of a Range, so the cast
            // below yields null.
            var answer = Globals.ThisAddIn.Application.InputBox(CoordinatesLabel, Title, SelectRangeText, Type: 8);
            return answer as Range;
        }

        public string GetRangeAddress(Range range)
        {
            // Returns the range's address in A1 reference style, as text the form can show and
            // store.
            return range.Address[XlReferenceStyle.xlA1, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing];
        }
    }
}
