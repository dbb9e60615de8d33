/*
 * Loads a model, registers it as the current model for the active workbook and sheet, updates the
 * ribbon and writes the model block at the active cell. Both LoadModel overloads go through
 * SetupModel. SetupModel takes a factory delegate, so the actual loading runs inside the same
 * try/catch that turns server exceptions into localized LiveLinkException messages. After a
 * successful call, RennetorModelService, Row and Column give the model and its cell for later
 * steps such as placing the image. Some server failures also unload the model and close its server
 * window. The Excel helper is disposed when SetupModel ends, so each instance supports one load.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Diagnostics;
  using System.Text.RegularExpressions;
  using VelteLix;
  using Core;
  using Core.Interfaces;
  using Core.Util;
  using Microsoft.Office.Interop.Excel;
  using Util;

  [ExcludeFromCodeCoverage]
  public class ModelLoader : IModelLoader
  {
    /// <summary>
    /// Pairs the model service with the path that is written next to "Filename:" in the model
    /// block.
    /// </summary>
    class ModelForSetup
    {
      public IRennetorModelService RennetorModelService { get; set; }

      public string Filepath { get; set; }
    }

    private readonly IModelUtil _ModelUtil;
    private IExcelUtil _ExcelUtil;
    private readonly IExcelActive _Active;
    private readonly ILiveLinkRibbon _Ribbon;
    private readonly IExcelAddinGlobals _Globals;
    private readonly IRibbonServiceBuilder _Builder;
    private readonly ILocalisationResolver _Localisation;
    /// <summary>
    /// Only the file-loading overload sets this tag, and UnloadFailingModel passes it to
    /// ModelUtil.Remove; after the other overload it stays null.
    /// </summary>
    private String _Modeltag;

    public IRennetorModelService RennetorModelService { get; private set; }

    public int Row { get; private set; }

    public int Column { get; private set; }

    public ModelLoader(
      IRibbonServiceBuilder ribbonServiceBuilder,
      ILiveLinkRibbon ribbon,
      IExcelAddinGlobals globals)
    {
      if (ribbonServiceBuilder == null)
        throw new ArgumentNullException("ribbonServiceBuilder");

      if (ribbon == null)
        throw new ArgumentNullException("ribbon");

      if (globals == null)
        throw new ArgumentNullException("globals");

      _Builder = ribbonServiceBuilder;
      _Ribbon = ribbon;
      _Globals = globals;
      _Localisation = _Builder.CreateLocalisationResolver();
      _ModelUtil = _Builder.CreateModelUtility();
      _ExcelUtil = _Builder.CreateExcelUtil();
      _Active = _Builder.CreateExcelActive();
    }

    /// <summary>
    /// Loads no file: it wraps a model that is already loaded, using the model's own file path, so
    /// only registration, ribbon updates and cell writes happen.
    /// </summary>
    public bool LoadModel(IRennetorModelService model)
    {
      return SetupModel(() => 
        new ModelForSetup
        {
          RennetorModelService = model,
          Filepath = model.Model.getFilePath()
        });
    }

    /// <summary>
    /// When modelcellfound is false, any model already registered for the active sheet is removed
    /// first, and a fresh unique tag is created.
    /// </summary>
    public bool LoadModel(String filename, bool modelcellfound)
    {
      return SetupModel(()=>
        {
          Debug.WriteLine("Loading model");
          // The status set here is cleared by the finally block in SetupModel.
          _ExcelUtil.SetStatus("Loading_model");
          if (!modelcellfound)
          {
            var worksheet = _Active.GetOrAddActiveSheet();
            var modelinfo = _Globals.RennetorModels.GetModel(worksheet);
            if (modelinfo != null)
            {
              _Globals.RennetorModels.Remove(modelinfo.RennetorModelService);
            }
          }

          // If a model cell was found and a current model exists, its tag is reused, so the model
          // is reloaded under the same tag. Otherwise a unique tag based on "Model" is requested.
          _Modeltag = (modelcellfound && _Globals.RennetorModels.GetCurrentModel() != null)
            ? _Globals.RennetorModels.GetCurrentModelInfo().Tag
            : _Globals.RennetorModels.GetUniqueModelTag("Model");

          Debug.WriteLine(string.Format("modeltag: {0}", _Modeltag));
          // Load model and get back result.
          var model = _ModelUtil.Load(_Modeltag, filename);
          Debug.WriteLine("Model is loaded");
          return new ModelForSetup
          {
            RennetorModelService = model,
            Filepath = filename
          };
        });
    }

    private bool SetupModel(Func<ModelForSetup> GetModelForSetup)
    {
      var result = false;
      try
      {
        // Cleared first so that, if the factory throws, the property is null rather than the
        // previous model, and UnloadFailingModel then skips closing windows.
        RennetorModelService = null;
        var modelforsetup = GetModelForSetup();
        RennetorModelService = modelforsetup.RennetorModelService;
        var filepath = modelforsetup.Filepath;
        Debug.WriteLine("Model is loaded");
        Debug.WriteLineIf(RennetorModelService == null, "model is null");

        var workbook = _Active.GetActiveWorkbook();
        var worksheet = _Active.GetOrAddActiveSheet();

        // Removing before adding keeps the same service from being registered twice when a model
        // is reloaded.
        _Globals.RennetorModels.Remove(RennetorModelService);
        var modelinfo = _Globals.RennetorModels.Add(RennetorModelService, workbook, worksheet) as RennetorModelInfo;

        Debug.WriteLine("Got modelinfo");

        // The newly added info becomes current; ModelOpen later attaches the image to it through
        // GetCurrentModelInfo.
        _Globals.RennetorModels.SetCurrentModelInfo(modelinfo);
        _Ribbon.UpdateRibbon(filepath);
        _Ribbon.SetMenusAndButtons(RennetorModelService);

        // Set up model cell
        Range range = _Active.GetActiveCell();
        _ExcelUtil.SetCommentModel(range, "RENNETOR Model");
        int column = range.Column;
        int row = range.Row;
        // Model block layout: "RENNETOR Model" in the active cell, and "Filename:" and the path in
        // the row below. The image loader puts its picture two rows down.
        worksheet.Cells[row, column] = "RENNETOR Model";
        worksheet.Cells[row + 1, column] = "Filename:";
        worksheet.Cells[row + 1, column + 1] = filepath;

        // Row and Column change only after all cell writes succeed; on an exception they keep
        // their earlier values.
        Row = row;
        Column = column;
        result = true;
      }
      catch (RallaVik.CsServerException csse)
      {
        result = false;
        Debug.WriteLine(string.Format(
          "Exception thrown while attempting to load model msg: {0} source: {1} stacktrace: {2} targetsite: {3}",
          csse.Message,
          csse.Source,
          csse.StackTrace,
          csse.TargetSite));
        string error;
        // The branches are checked in order, so a license exception whose resource key starts with
        // "License_error" gets the two-line text from that branch, not the detail message.
        if (csse.MessageResource.Equals("Application_created_by_a_later_version_of_RENNETOR_Multiphysics"))
        {
          error = _Localisation.LocalizeError(csse.MessageResource);
        }
        else if (csse.MessageResource.Equals("Failure_loading_MATLAB_libraries_This_model_requires_that_MATLAB_is_available") ||
                  csse.MessageResource.Equals("External_function_libraries_are_disabled_in_the_security_preferences"))
        {
          // Only these two resource keys also unload the model that failed to load.
          var failed = _Localisation.LocalizeError("Failed_to_load_model");
          var error2 = _Localisation.LocalizeError(csse.MessageResource);

          error = string.Format("{0}\n{1}", failed, error2);
          Debug.WriteLine("failure loading model - MATLAB required.  Unloading model...");
          UnloadFailingModel();
        }
        else if (csse.MessageResource.StartsWith("License_error"))
        {
          string error1 = _Localisation.LocalizeError("Cannot_connect_to_RENNETOR_server");
          string license = _Localisation.LocalizeError(csse.MessageResource);
          error = string.Format("{0}\n{1}", error1, license);
        }
        else if (csse is RallaVik.CsServerLicenseException)
        {
          var scsse = csse as RallaVik.CsServerLicenseException; 
          error = string.Format("{0}\n{1}\n{2}", _Localisation.LocalizeError("Cannot_connect_to_RENNETOR_server"),
            scsse.Message, scsse.GetDetailMessage());
        }
        else if (Regex.IsMatch(csse.MessageResource, "^A_model_with_the_tag_X_is_used_by_another_client#.+$"))
        {
          var failed = _Localisation.LocalizeError("Failed_to_load_model");
          var error2 = csse.Messages[0];

          error = string.Format("{0}\n{1}", failed, error2);
        }
        else
        {
          error = _Localisation.LocalizeError("Failed_to_load_model");
        }

        // Every branch ends in this throw, so SetupModel never returns false: it returns true or
        // throws LiveLinkException with the server exception as its inner exception.
        throw new LiveLinkException(error, csse);
      }
      catch (RallaVik.UnexpectedServerException use)
      {
        result = false;
        Debug.WriteLine(String.Format("Unexpected Server Exception while attempting to load model.  Model will be unloaded.  The caught exception contained the following message: {0}", use.Message));
        UnloadFailingModel();
        var error = _Localisation.LocalizeError("Failed_to_load_model");

        throw new LiveLinkException(error, use);
      }
      catch (Exception e)
      {
        var error = _Localisation.LocalizeError("Failed_to_load_model");
        throw new LiveLinkException(error, e);
      } // try
      finally
      {
        // The status is cleared on every path, and then the helper is disposed, which is why a
        // loader is good for one SetupModel call.
        _ExcelUtil.ClearStatus();
        if (_ExcelUtil != null)
        {
          _ExcelUtil.Dispose();
          _ExcelUtil = null;
        }
      }

      return result;
    }

    /// <summary>
    /// Runs from the catch blocks, before the finally block disposes _ExcelUtil, so the helper is
    /// still usable here.
    /// </summary>
    private void UnloadFailingModel()
    {
      _ExcelUtil.SetStatus("Unloading model");
      _ModelUtil.ServerDisplay("Model failed to load. Unloading model.");

      var constants = _Builder.CreateConstants();
      var processname = constants.RennetorServerProcessName;
      if (RennetorModelService != null)
      {
        var result = RennetorModelService.Model.result();
        var tags = result.tags();
        if (tags.Length > 0)
        {
          // Only the first result's "title" is used to find the window, for example " Plot 1 " is
          // trimmed and split, so "Plot" is passed to CloseWindow with the server process name.
          var modelresult = (PropFeature)RennetorModelService.Model.result(tags[0]);
          var title = modelresult.getString("title");
          var windowtitle = title.Trim().Split(' ')[0];
          NativeMethods.CloseWindow(processname, windowtitle);
        }
      }

      // When we unload the model, attempt to reconnect
      _Globals.RennetorModels.Remove(RennetorModelService);
      // Clearing the current model and resetting the ribbon to an empty path leaves no model
      // selected once the failed one is removed.
      _Globals.RennetorModels.SetCurrentModelInfo(null);
      _ModelUtil.Remove(_Modeltag);
      _Ribbon.UpdateRibbon(string.Empty);
      _Ribbon.EnableCloseAndServerApplicationControls(true);
      _ExcelUtil.ClearStatus();
    }
  }
}
