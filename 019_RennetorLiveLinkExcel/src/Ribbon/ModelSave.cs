/*
 * Saves the current model back to its own file path. Execute checks save access through the
 * library path resolver, refuses a locked file with a message, and checks the model library path.
 * It then removes the Excel plots, shows the first plot, updates the ribbon's plot group tag and
 * calls save with a "Saving" status. Errors go to an error dialog; afterwards the status is
 * cleared and the dialog and Excel helper are disposed, so each instance runs Execute once.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows.Forms;
  using Core.Interfaces;
  using Core.Util;

  [ExcludeFromCodeCoverage] 
  public class ModelSave : Core.Interfaces.ICommand
  {
    private IPlotManager _PlotManager;
    private readonly IRibbonServiceBuilder _Builder;
    private readonly IModelLibraryPathResolver _PathResolver;
    private readonly IFileLockResolver _FileLockResolver;
    private readonly ILocalisationResolver _Localisation;
    private IDialogService _Dialog;
    private IExcelUtil _Excel;
    private readonly IRennetorModelService _RennetorModelService;
    private readonly ILiveLinkRibbon _Ribbon;

    public ModelSave(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService,
      IPlotManager plotManager, ILiveLinkRibbon ribbon)
    {
      if (ribbonServiceBuilder == null)
        throw new ArgumentNullException("ribbonServiceBuilder");

      if (rennetorModelService == null)
        throw new ArgumentNullException("rennetorModelService");

      if (plotManager == null)
        throw new ArgumentNullException("plotManager");

      if (ribbon == null)
        throw new ArgumentNullException("ribbon");

      _Builder = ribbonServiceBuilder;
      _RennetorModelService = rennetorModelService;
      _PlotManager = plotManager;
      _Ribbon = ribbon;
      _Localisation = _Builder.CreateLocalisationResolver();
      _PathResolver = _Builder.CreateModelLibraryPathResolver();
      _Dialog = _Builder.CreateDialogService();
      _Excel = _Builder.CreateExcelUtil();
      _FileLockResolver = _Builder.CreateFileLockResolver();
    }

    public void Execute()
    {
      try
      {
        var filepath = _RennetorModelService.Model.getFilePath();
        // If this check or the library path check returns false, the method returns without saving
        // and shows no message of its own.
        if (!_PathResolver.IsSaveAccessAllowed(filepath, true))
          return;

        if (!_FileLockResolver.IsSaveable(filepath))
        {
          /* The model file is locked by an application. */
          var message = _Localisation.Localize("You_cannot_save_a_model_using_that_name_since_it_is_locked_by_another_process");
          _Dialog.ShowMessageBox(message, "RENNETOR", MessageBoxButtons.OK);
          return;
        }

        if (!_PathResolver.CheckModelLibPath(filepath))
          return;
        // The plot changes run before save(), so the saved model holds the state after
        // RemoveExcelPlots and ShowFirstPlot, and the ribbon tag is set to match.
        _PlotManager.RemoveExcelPlots();
        _PlotManager.ShowFirstPlot();
        _Ribbon.PlotGroupTag = _PlotManager.PlotGroupTag;
        _Excel.SetStatus("Saving");
        _RennetorModelService.Model.save();
      }
      catch (Exception e)
      {
        _Dialog.ShowErrorDialog(e);
      }
      finally
      {
        // ClearStatus also runs after the early returns, where the status was never set.
        _Excel.ClearStatus();

        if (_Dialog != null)
        {
          _Dialog.Dispose();
          _Dialog = null;
        }

        if (_Excel != null)
        {
          _Excel.Dispose();
          _Excel = null;
        }
      }
    }
  }
}
