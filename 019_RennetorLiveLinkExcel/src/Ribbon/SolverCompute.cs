// ReSharper disable CheckNamespace
namespace Rennetor.LiveLink.Excel.Ribbon
{
	using System;
	using System.Diagnostics;


	using Rennetor.LiveLink.Excel.Core;
	using Rennetor.LiveLink.Excel.Core.Interfaces;
	using Rennetor.LiveLink.Excel.Core.Util;
	using RallaVik;

  /// <summary>
  /// Deals with computing the current model in the Excel sheet.
  /// </summary>
  public class SolverCompute : ICommand
  {
    #region Fields

      /// <summary>
      /// Builds POCO services.
      /// </summary>
      private readonly IRibbonServiceBuilder _Builder;

      /// <summary>
      /// Stores a reference to the class to resolve localized strings.
      /// </summary>
      private readonly ILocalisationResolver _Localisation;
      
      /// <summary>
      /// Store a referece to the Ribbon.
      /// </summary>
      private readonly ILiveLinkRibbon _Ribbon;

    /// <summary>
    /// Stores a reference to the Excel Utilities class.
    /// </summary>
    private IExcelUtil _ExcelUtil;

    /// <summary>
    /// Stores a reference to the Dialog Utilities class.
    /// </summary>
    private IDialogService _Dialog;

      /// <summary>
      /// Stores a reference to the solve model class.
      /// </summary>
      private readonly ISolveModel _SolveModel;
      
      /// <summary>
      /// Stores a reference to the RENNETOR Model Service.
      /// </summary>
      private readonly IRennetorModelService _RennetorModelService;

      /// <summary>
      /// Stores a reference to the Excel settings class.
      /// </summary>
      private readonly IExcelAddinSettings _Settings;


    #endregion

    #region Constructors and Destructors

    public SolverCompute(
      IRibbonServiceBuilder ribbonServiceBuilder,
      IRennetorModelService rennetorModelService,
      ILiveLinkRibbon ribbon,
      IExcelAddinSettings settings)
    {
      if (ribbonServiceBuilder == null)
      {
        throw new ArgumentNullException("ribbonServiceBuilder");
      }

      if (rennetorModelService == null)
      {
        throw new ArgumentNullException("rennetorModelService");
      }

      if (ribbon == null)
      {
        throw new ArgumentNullException("ribbon");
      }

      if (settings == null)
      {
        throw new ArgumentNullException("settings");
      }

      this._Builder = ribbonServiceBuilder;
      this._RennetorModelService = rennetorModelService;
      this._Ribbon = ribbon;
      this._Settings = settings;

      // These three are created per instance and are disposed and set to null in Execute, so a
      // second Execute on the same instance has no dialog or Excel utility to use.
      _Localisation = _Builder.CreateLocalisationResolver();
      _ExcelUtil = _Builder.CreateExcelUtil();
      _Dialog = _Builder.CreateDialogService();

        this._SolveModel = new SolveModel(this._Builder, this._Ribbon, this._RennetorModelService, this._Settings);
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Executes the solver computation.
    /// </summary>
    public void Execute()
    {
      try
      {
        Debug.WriteLine("solver_solve_Click");
          var tags = this._RennetorModelService.Model.study().tags();
          // With no studies nothing is computed, but the finally block still runs and disposes the
          // helpers.
          if (tags.Length == 0)
          {
              return;
          }

        // Only the first study is solved; the others are ignored by this command.
        var tag = tags[0];

        Debug.WriteLine(string.Format("tag: {0}", tag));
        _ExcelUtil.SetStatus("Computing");
          // Alerts are turned off during the solve and restored on every path by the finally
          // block, including before error dialogs are shown.
          this._Settings.DisplayAlerts = false;

          this._SolveModel.Solve(tag, true);
      }
      catch (CsServerException csSEx)
      {
        // Server exceptions are turned into a localized message; any other exception is passed to
        // the dialog as is.
        var resolver = new CsServerExceptionInfoResolver(_Localisation);
        var message = resolver.GetCsServerExceptionMessage(csSEx);
          this._Settings.DisplayAlerts = true;
        _Dialog.ShowErrorDialog(message);
      }
      catch (Exception ex)
      {
          this._Settings.DisplayAlerts = true;
          this._Dialog.ShowErrorDialog(ex);
      }
      finally
      {
          this._Settings.DisplayAlerts = true;
          // The status is cleared before the helpers are disposed, since it is set through the
          // Excel utility being released here.
          this._ExcelUtil.ClearStatus();
          if (this._Dialog != null)
          {
              this._Dialog.Dispose();
              this._Dialog = null;
          }

          if (this._ExcelUtil != null)
          {
              this._ExcelUtil.Dispose();
              this._ExcelUtil = null;
          }
      }
    }

    #endregion
  }
}
