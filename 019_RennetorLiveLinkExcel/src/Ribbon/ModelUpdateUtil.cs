/*
 * Refreshes parameter blocks on a sheet after a change in a target range. A block qualifies when
 * it is a named range that intersects the target and its comment marks it as parameters or results
 * parameters. For each one it passes the block to a model update service built for the current
 * model, then builds the table, header and comment from the model and writes them into the cells.
 * Excel events, screen updating and the overwrite check are switched off for the work and restored
 * in the finally block.
 */
using Rennetor.LiveLink.Excel.Core.Core;

using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

using System.Linq;
using System.Collections.Generic;

namespace Rennetor.LiveLink.Excel.Ribbon
{ 
  using Excel = Microsoft.Office.Interop.Excel;
    public class ModelUpdateUtil
    {
        internal static void UpdateAndRetrieveValues(Excel.Application application, Excel.Range Target, Excel._Worksheet Sh, IExcelAddinSettings settings, IExcelRangeUtil _ExcelRangeUtil, IRibbonServiceBuilder builder, IParameterTable parameterTable, IExcelUtil excelUtil, ILocalisationResolver localisationResolver)
        {
            // The caller's values are saved first, so the finally block restores exactly them
            // after an early return or an exception.
            bool StoreOverWrite = settings.OverWriteCheck;
            bool StoreEnabled = application.EnableEvents;
            bool StoreScreenUpdating = application.ScreenUpdating;
            try
            {
                // With events off, the cell writes below do not raise Excel's change events again
                // while this runs.
                application.EnableEvents = false;
                application.ScreenUpdating = false;

                Excel.Worksheet worksheet = Sh as Excel.Worksheet;
                Excel.Comments comments = worksheet.Comments;
                // A sheet without comments holds no marked blocks, so nothing is updated.
                if (worksheet == null || comments == null || worksheet.Comments.Count <= 0)
                    return;

                IEnumerable<string> intersectingNamedRangesInWorksheet = _ExcelRangeUtil.GetIntersectingNamedRanges(Target);
                if (intersectingNamedRangesInWorksheet == null || !intersectingNamedRangesInWorksheet.Any())
                    return;

                IRennetorModelService modelService = builder.Globals.RennetorModels.GetCurrentModel();
                if (modelService == null)
                    return;
                // Each block is handled on its own, with a new update service made from the
                // settings' frames and split value.
                foreach (string namedRange in intersectingNamedRangesInWorksheet)
                {
                    Excel.Range Main = _ExcelRangeUtil.GetNamedRange(namedRange);
                    Excel.Range namedComment = _ExcelRangeUtil.GetCommentRange(Main);

                    DefinitionTypes definitionTypes = _ExcelRangeUtil.GetCommentType(namedComment.Comment);

                    if (definitionTypes == DefinitionTypes.Parameters || definitionTypes == DefinitionTypes.ResultsParameters)
                    {
                        // The flag is set on the shared parameterTable before it builds anything,
                        // so the table and the header follow the same block kind.
                        parameterTable.IsResultsParameters = definitionTypes == DefinitionTypes.ResultsParameters;

                        bool isExternType = _ExcelRangeUtil.IsExternType(namedComment.Comment);

                        IModelUpdateService modelUpdateService = builder.CreateModelUpdateService(modelService, settings.Frames, settings.SplitValue, parameterTable.IsResultsParameters);
                        modelUpdateService.UpdateMain(namedComment);

                        string[,] paramTable = parameterTable.GetParamTable(modelService, isExternType, settings.SplitValue);

                        // Once switched off, the overwrite check stays off for every later block
                        // in the loop until the finally block restores it.
                        settings.OverWriteCheck = false;

                        ParameterHeaderAndComment headerAndComment = parameterTable.GetHeaderAndComment(localisationResolver, settings.SplitValue, isExternType);

                        excelUtil.SetCells(namedComment, headerAndComment.Header, paramTable, headerAndComment.Comment, true);
                    }
                }
            }
            finally
            {
                application.EnableEvents = StoreEnabled;
                settings.OverWriteCheck = StoreOverWrite;
                application.ScreenUpdating = StoreScreenUpdating;
            }
        }
    }
}
