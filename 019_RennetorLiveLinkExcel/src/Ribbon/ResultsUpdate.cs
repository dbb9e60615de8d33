/*
 * Refreshes every link cell on the active sheet whose comment holds RENNETOR properties, by
 * reading each cell's comment and sending it to the result action for its kind. The constructor
 * takes the model service and settings directly and gets every other helper from the ribbon
 * service builder. Execute saves the screen-updating and overwrite-check values, turns both off,
 * walks the sheet's link cells, and then restores both values in a finally block. That block also
 * disposes the Excel helper and the result action and clears both fields, whether or not the loop
 * completes.
 */
using System;

using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
  using Excel = Microsoft.Office.Interop.Excel;
  /// <summary>
  /// Implements ICommand so that the ribbon can run the whole refresh through Execute.
  /// </summary>
  public class ResultsUpdate : ICommand
  {
    #region fields
    private readonly IExcelAddinSettings _Settings;
    private readonly IConstants _Constants;
    private readonly IRibbonServiceBuilder _Builder;
    /// <summary>
    /// Not readonly because Execute sets it to null in its finally block after disposing it.
    /// </summary>
    private IExcelUtil _ExcelUtil;
    private readonly IExcelActive _Active;
    private readonly IExcelRangeUtil _RangeUtil;
    /// <summary>
    /// Not readonly for the same reason as _ExcelUtil: Execute disposes it and then sets it to
    /// null.
    /// </summary>
    private IResultAction _ResultAction;
    private readonly IRennetorModelService _RennetorModelService;
    private readonly IPropertiesUtil _PropertiesUtil;

    /// <summary>
    /// When true, Parameters cells are skipped entirely, and the per-cell status clear is skipped
    /// for them too.
    /// </summary>
    internal bool SkipParameterUpdates { get; set; }
    #endregion

    public ResultsUpdate(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService,
      IExcelAddinSettings settings)
    {
      // Each of the three injected arguments is required, and a null one fails here before
      // anything is built from the builder.
      if (ribbonServiceBuilder == null)
      {
        throw new ArgumentNullException("ribbonServiceBuilder");
      }

      if (rennetorModelService == null)
      {
        throw new ArgumentNullException("rennetorModelService");
      }

      if (settings == null)
      {
        throw new ArgumentNullException("settings");
      }
      
      _Builder = ribbonServiceBuilder;
      _RennetorModelService = rennetorModelService;
      _Settings = settings;

      // Each helper is created once for this instance and is shared by every cell that Execute
      // processes.
      _ExcelUtil = _Builder.CreateExcelUtil();
      _Active = _Builder.CreateExcelActive();
      _RangeUtil = _Builder.CreateExcelRangeUtil();
      _ResultAction = _Builder.CreateResultAction();
      _PropertiesUtil = _Builder.CreatePropertyUtil();
      _Constants = _Builder.CreateConstants();
    }

    public void Execute()
    {
      // Both values are saved first so that the finally block can restore them even if a result
      // action throws.
      var overWrite = _Settings.OverWriteCheck;
      var screenUpdating = _Builder.Globals.ScreenUpdating;
      
      try
      {
        var sheet = _Active.GetOrAddActiveSheet();
        // The active cell is captured before any link action runs. It is reselected at the end.
        var cell = _Active.GetActiveCell();
        // The link cells are gathered once, before screen updating is turned off, and that list is
        // then iterated.
        var ranges = _ExcelUtil.GetLinkCells(sheet);

        _Builder.Globals.ScreenUpdating = false;
        // Every result action in the loop runs with the overwrite check off, and the user's
        // setting comes back in finally.
        _Settings.OverWriteCheck = false;

        _ExcelUtil.SetStatus("Updating");

        foreach (Excel.Range range in ranges)
        {
          // The address is used only for debug output.
          var adr = _RangeUtil.Range2String(range);
          System.Diagnostics.Debug.WriteLine(adr);
          var comment = _ExcelUtil.GetComment(range);
          // _PropertiesUtil is shared across cells, so it must get this cell's comment before
          // GetName, GetKind, Get or GetValues are called.
          _PropertiesUtil.Property = comment;
          // Only cells whose comment properties have the name "RENNETOR" are processed. Every
          // other link cell is passed over without any status change.
          if ((!string.IsNullOrEmpty(_PropertiesUtil.GetName())) && _PropertiesUtil.GetName().Equals("RENNETOR"))
          {
            // Look for kind
            switch (_PropertiesUtil.GetKind())
            {
              case "Tables":
                // If the comment lacks the "RENNETOR <kind>" marker, the properties keep the
                // defaults from _Constants and the action runs with those. The same applies to
                // each kind below.
                var propsT = new DialogProperties(_Constants.PropertiesTables);
                if (!string.IsNullOrEmpty(comment) && comment.Contains("RENNETOR Tables"))
                {
                  propsT.SetFromString(comment);
                }
                _ResultAction.TableAction(range, _RennetorModelService, propsT.GetString("tag"));
                break;
              case "DerivedValues":
                var propsD = new DialogProperties(_Constants.PropertiesDerived);
                if (!string.IsNullOrEmpty(comment) && comment.Contains("RENNETOR DerivedValues"))
                {
                  propsD.SetFromString(comment);
                }
                _ResultAction.DerivedAction(range, _RennetorModelService, propsD.GetString("tag"));
                break;
              case "EvalPoint":
                // The EvalPoint variables are read from propsE. Which action receives them depends
                // on the loop-level test below.
                string dataset, expr, looplevelinput, innerinput, outerinput, t;
                int[] idx, solnumindices, solnum, outersolnum, outersolnumindices;
                double[][] looplevel, looplevelindices;
                var propsE = new DialogProperties(_Constants.PropertiesEvalpoint);
                if (!string.IsNullOrEmpty(comment) && comment.Contains("RENNETOR EvalPoint"))
                {
                  propsE.SetFromString(comment);
                }
                dataset = propsE.GetString("dataset");
                idx = propsE.GetIntArray("idx");
                expr = propsE.GetString("expr");
                looplevelinput = propsE.GetString("looplevelinput");
                looplevel = propsE.GetDoubleMatrix("looplevel");
                looplevelindices = propsE.GetDoubleMatrix("looplevelindices");
                innerinput = propsE.GetString("innerinput");
                solnum = propsE.GetIntArray("solnum");
                solnumindices = propsE.GetIntArray("solnumindices");
                outerinput = propsE.GetString("outerinput");
                outersolnum = propsE.GetIntArray("outersolnum");
                outersolnumindices = propsE.GetIntArray("outersolnumindices");
                t = propsE.GetString("t");
                var interp = propsE.GetStringArray("interp");
                // The loop-level path is taken if any one loop-level input is present. For
                // example, a non-empty looplevel matrix, or a looplevelinput of "x", is enough.
                // Otherwise the solution-number path runs and receives t.
                if (((looplevel != null) && looplevel.Length > 0) || !string.IsNullOrWhiteSpace(looplevelinput) ||
                    ((looplevelindices != null) && looplevelindices.Length > 0))
                {
                  _ResultAction.EvalPointLoopLevelAction(range, _RennetorModelService, expr, dataset, idx,
                    looplevelinput,
                    looplevelindices, looplevel, interp);
                }
                else
                {
                  _ResultAction.EvalPointSolNumAction(range, _RennetorModelService, expr, dataset, idx, innerinput,
                    outerinput,
                    solnumindices, outersolnumindices, solnum, outersolnum, t);
                }
                break;
              case "Interpolation":
                var propsI = new DialogProperties(_Constants.PropertiesInterpolation);
                if (!string.IsNullOrEmpty(comment) && comment.Contains("RENNETOR Interpolation"))
                {
                  propsI.SetFromString(comment);
                }
                var range_i = propsI.GetString("range");
                var dataset_i = propsI.GetString("dataset");
                var expr_i = propsI.GetString("expr");
                var parajdx = propsI.GetInt("paramidx");
                // The header flag is read from _PropertiesUtil, the parse of the cell comment, and
                // not from propsI. It is true only for the exact text "yes", so "Yes" gives false.
                var resultsStr = _PropertiesUtil.Get("header");

                var skipHeader = resultsStr == "yes";

                _ResultAction.InterpolationAction(range, _RennetorModelService, range_i, dataset_i, expr_i,
                  parajdx, skipHeader);
                break;
              case "Particle":
                var propsP = new DialogProperties(_Constants.PropertiesParticle);
                if (!string.IsNullOrEmpty(comment) && comment.Contains("RENNETOR Particle"))
                {
                  propsP.SetFromString(comment);
                }
                var expr_p = propsP.GetString("expr");
                var dataset_p = propsP.GetString("dataset");
                var number_p = propsP.GetInt("number");
                var position_p = propsP.GetInt("position");
                var velocity_p = propsP.GetInt("velocity");
                var t_p = propsP.GetString("t");
                _ResultAction.ParticleAction(range, _RennetorModelService, dataset_p, position_p, velocity_p,
                  expr_p, number_p, t_p);
                break;
              case "Parameters":
                if (SkipParameterUpdates)
                {
                  // continue moves straight to the next cell and bypasses the ClearStatus call
                  // after the switch.
                  continue;
                }
                // The results value must be exactly "true". The table is flagged as results
                // parameters, and the builder is cast to ICoreServiceBuilder, which throws
                // InvalidCastException if the builder does not implement it.
                if (_PropertiesUtil.GetValues().ContainsKey("results") && _PropertiesUtil.GetValues()["results"] == "true")
                {
                  var resultsParameterTable = _Builder.CreateParameterTable();
                  resultsParameterTable.IsResultsParameters = true;
                  ModelUpdateUtil.UpdateAndRetrieveValues(_Builder.Globals.ThisAddIn.Application, range, _Active.GetActiveSheet(), _Settings,
                    _RangeUtil, _Builder, resultsParameterTable, _ExcelUtil, ((ICoreServiceBuilder)_Builder).CreateLocalisationResolver());
                }
                else
                {
                  // Parameters cells without results set to "true" are only logged and are not
                  // updated.
                  System.Diagnostics.Debug.WriteLine("results_update_Click: Parameters outside Results: {1}", 1,
                    _PropertiesUtil.GetKind());
                }
                break;
              // Model and Sweep are known kinds that need no work during a results update.
              case "Model":
                break;
              case "Sweep":
                break;
              // Any other kind is written to debug output and otherwise ignored.
              default:
                System.Diagnostics.Debug.WriteLine("results_update_Click: Unknown kind: {1}", 1,
                  _PropertiesUtil.GetKind());
                break;
            }

            // The status is cleared after each RENNETOR cell, so "Updating" stays shown only while
            // one cell's action runs.
            _ExcelUtil.ClearStatus();
          }
        }

        // This clear also runs when no cell carried the RENNETOR name, because the "Updating"
        // status was set before the loop.
        _ExcelUtil.ClearStatus();

        // This lies inside try, so an exception in the loop skips the reselect while the finally
        // cleanup still runs.
        cell.Select();
      }
      finally
      {
        // These restore the values saved at the start of Execute.
        _Settings.OverWriteCheck = overWrite;
        _Builder.Globals.ScreenUpdating = screenUpdating;

        // The null checks and assignments make sure each helper is disposed only once, even if
        // cleanup is reached again.
        if (_ExcelUtil != null)
        {
          _ExcelUtil.Dispose();
          _ExcelUtil = null;
        }

        if (_ResultAction != null)
        {
          _ResultAction.Dispose();
          _ResultAction = null;
        }
      }
    }
    }
  }
