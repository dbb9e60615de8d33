/*
 * Ribbon command that opens a model into the active workbook. Execute checks that a workbook is
 * open. It takes the file name from the model cell comment when reopening, or from a file dialog
 * otherwise, and asks before overwriting an occupied area or an existing model cell. It then
 * resolves file locks, starts the server if it is not connected, and hands over to ModelLoader and
 * ModelImageLoader, attaching the image to the current model info. Errors are shown in a dialog,
 * and a lost connection marks the add-in as disconnected. The dialog, server service and Excel
 * helper are disposed at the end, so each instance runs Execute once.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
  using System;
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;
  using Core.Interfaces;
  using Core.Util;
  using Microsoft.Office.Interop.Excel;

  [ExcludeFromCodeCoverage]
  public class ModelOpen: Core.Interfaces.ICommand
  {
    private readonly IExcelAddinGlobals _Globals;
    private readonly IRibbonServiceBuilder _Builder;
    private readonly ILocalisationResolver _Localisation;
    private IRennetorServerService _RennetorServerService;
    private IDialogService _Dialog;
    private IExcelUtil _ExcelUtil;
    private readonly IExcelActive _Active;
    private readonly IExcelRangeUtil _RangeUtil;
    private readonly IModelUtil _ModelUtil;
    private readonly IFileNameCommentResolver _FileNameCommentResolver;
    private readonly IModelFileSelector _ModelFileSelector;
    private readonly IModelFileLockResolver _ModelFileLockResolver;
    private readonly IModelLoader _ModelLoader;
    private readonly IModelImageLoader _ModelImageLoader;
    private readonly ILiveLinkRibbon _Ribbon;
    /// <summary>
    /// When true, the file name comes from the model cell comment and no file dialog is shown.
    /// </summary>
    private readonly bool _Reopen;

    public IRennetorModelService RennetorModelService { get; private set; }

    public ModelOpen(
      IRibbonServiceBuilder ribbonServiceBuilder,
      ILiveLinkRibbon ribbon,
      IExcelAddinGlobals globals,
      bool reopen)
    {
      _Reopen = reopen;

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
      _RennetorServerService = _Builder.CreateRennetorServerService();
      _Dialog = _Builder.CreateDialogService();
      _ExcelUtil = _Builder.CreateExcelUtil();
      _Active = _Builder.CreateExcelActive();
      _RangeUtil = _Builder.CreateExcelRangeUtil();
      _ModelUtil = _Builder.CreateModelUtility();
      _FileNameCommentResolver = _Builder.CreateFileNameCommentResolver();
      _ModelFileSelector = _Builder.CreateModelFileSelector();
      _ModelFileLockResolver = _Builder.CreateModelFileLockResolver();
      _ModelLoader = _Builder.CreateModelLoader(_Ribbon);
      _ModelImageLoader = _Builder.CreateModelImageLoader();

    }

    public void Execute()
    {
      try
      {
        Debug.WriteLine("model_open_Click");
        var workbook = _Active.GetActiveWorkbook();
        if (workbook == null)
        {
          Debug.WriteLine("No workbook is open");
          var message = _Localisation.LocalizeError("A_Workbook_must_be_open_before_opening_a_RENNETOR_model");
          _Dialog.ShowErrorDialog(message);
          return;
        }

        var filename = string.Empty;
        if (_Reopen)
        {
          // On a fresh open this resolver is never asked for a name, yet its ModelCellFound is
          // still passed to LoadModel below.
          filename = _FileNameCommentResolver.GetFilenameFromComment();
        }

        Range range = _Active.GetActiveCell();
        var isempty = _RangeUtil.IsEmpty(range, 2, 2); // Range Row and Column offset is 2
        // The prompt appears if the area around the active cell holds data or any model cell
        // exists; declining ends the command before a file is chosen.
        if (!isempty || _ExcelUtil.FindModelCell(false) != null)
        {
          if (!_Dialog.ShowOverWriteDialog("RENNETOR"))
            return;
        }

        if (!_Reopen)
        {
          // On this path filename is still empty, so the dialog opens with no preset name.
          filename = _ModelFileSelector.GetModelFilename(filename);
        }

        // A cancelled dialog or a missing comment name ends the command silently.
        if (string.IsNullOrWhiteSpace(filename))
          return;

        _ModelFileLockResolver.ResolveLock(filename);
        if (_ModelFileLockResolver.LockCancelled)
          return;

        if (!_Globals.IsConnected)
        {
          // A failed server start ends the command without any message from this method.
          if (!_RennetorServerService.StartRennetorServer())
          {
            Debug.WriteLine("model_open_Click: Cannot run StartRennetorServer");
            return;
          }
        }

        _Ribbon.EnableCloseAndServerApplicationControls(true);
        var display = string.Format("Loading model: {0}", filename);
        _ModelUtil.ServerDisplay(display);
        // The bool result is not checked, because SetupModel reports failure only by throwing
        // LiveLinkException, which lands in the catch below and skips image loading.
        _ModelLoader.LoadModel(filename, _FileNameCommentResolver.ModelCellFound);
        RennetorModelService = _ModelLoader.RennetorModelService;
        _ModelImageLoader.LoadImage(filename, RennetorModelService, _ModelLoader.Row, _ModelLoader.Column);
        // This is the info that SetupModel just set as current, so the image belongs to the model
        // that was just loaded.
        _Globals.RennetorModels.GetCurrentModelInfo().ModelImage = _ModelImageLoader.Image;
        display = string.Format("Loaded model: {0}", filename);
        _ModelUtil.ServerDisplay(display);
      }
      catch (Exception e)
      {
        _Dialog.ShowErrorDialog(e);
        // A lost connection is recognised by an English prefix or by the message plus a period
        // matching the localized text, for example "X" matches "X.". Clearing IsConnected makes
        // the next open start the server again.
        if (e.Message.StartsWith("Lost connection to server") ||
            e.Message + "." == _Localisation.LocalizeError("Lost_connection_to_server"))
        {
          _Globals.IsConnected = false;
          _Ribbon.EnableControls(true, true);
        }
      }
      finally
      {
        // Disposing these shared helpers here is what limits the command to one Execute call.
        if (_Dialog != null)
        {
          _Dialog.Dispose();
          _Dialog = null;
        }

        if (_RennetorServerService != null)
        {
          _RennetorServerService.Dispose();
          _RennetorServerService = null;
        }

        if (_ExcelUtil != null)
        {
          _ExcelUtil.Dispose();
          _ExcelUtil = null;
        }

      }
    }
  }
}
