/*
 * Splits point evaluation into a command contract and a view contract. The command carries
 * read-only captions, the chosen data set and expression, and loop-level and solution-number
 * arrays shaped like those of the plot-group selector. It also has GetPoints, which takes a
 * data-set name. On the view, the points list is exposed both as a single index and as an index
 * array, next to a WinForms SelectionMode.
 */
using System.Drawing;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public interface IPointSelector : ICommand
    { 
        string DataLabel { get; }
        string CancelButtonText { get; }
        string OkButton { get; }
        string ExpressionLabel { get; }
        string DataSetLabel { get; }
        string SelectionLabel { get; }
        string DataSet { get; set; }
        string Expression { get; set; }
        string[] PointsDataSetList { get; set; }
        /// <summary>
        /// PointsDataSetListSelected can be set, while RennetorPointsSelected below is read-only.
        /// Both are int arrays.
        /// </summary>
        int[] PointsDataSetListSelected { get; set; }
        int[] RennetorPointsSelected { get; }
        IDialogProperties DialogProperties { get; set; }

        /// <summary>
        /// The loop-level members are read-only here but settable on the plot-group selector.
        /// </summary>
        double[][] LoopLevelIndices { get; }
        double[][] LoopLevel { get; }
        string LoopLevelInputs { get; }
        int[] SolNumIndices { get; set; }
        int[] SolNum { get; set; }
        string InnerInput { get; set; }
        int[] OuterSolNumIndices { get; set; }
        int[] OuterSolNum { get; set; }
        string OuterInput { get; set; }
        string[] Interp { get; set; }
        string T { get; }
        bool IsSelected { get; }

        void GetPoints(string dataset);

        string[] Tags { get; set; }
    }

    public interface ISelectPointView
    {
        string DataSetLabel { get; set; }
        string SelectionLabel { get; set; }
        string ExpressionLabel { get; set; }
        string OkButton { get; set; }
        string CancelButtonText { get; set; }
        Icon FormIcon { get; set; }
        string Title { get; set; }
        string[] DataSets { get; set; }
        int DataSetsSelected { get; set; }

        string[] PointsDataSetList { get; set; }
        /// <summary>
        /// Two forms of the same list's selection, one index or an array of indices, to be used
        /// according to PointsListSelectionMode.
        /// </summary>
        int PointsListSelectedSingle { get; set; }
        int[] PointsListSelectedMulti { get; set; }
        SelectionMode PointsListSelectionMode { get; set; }
        string Expression { get; set; }
        /// <summary>
        /// The texts for the missing-expression and no-points cases live on the view, so they can
        /// be localized like the other captions.
        /// </summary>
        string NoExpression { get; set; }
        string NoPointsSelected { get; set; }
    }
}
