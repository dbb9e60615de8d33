/*
 * Asks the user to pick a model file through an open-file dialog. The filter is limited to *.mph
 * and its description is localized, and the path is returned, or an empty string when the dialog
 * does not end with OK. The dialog service is disposed and cleared after the first call, so each
 * instance serves one GetModelFilename call.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows.Forms;
  using Core.Interfaces;
  using Core.Util;

  [ExcludeFromCodeCoverage]
  internal class ModelFileSelector : IModelFileSelector
  {
    private readonly ILocalisationResolver _Localisation;
    private IDialogService _Dialog;

    public ModelFileSelector(ILocalisationResolver localisationResolver, IDialogService dialogService)
    {
      if (localisationResolver == null)
        throw new ArgumentNullException("localisationResolver");

      if (dialogService == null)
        throw new ArgumentNullException("dialogService");

      _Localisation = localisationResolver;
      _Dialog = dialogService;
    }

    public string GetModelFilename(string filename)
    {
      string result = string.Empty;

      string filter = _Localisation.LocalizeAndCapitalize("RENNETOR_Multiphysics_model_file", false);
      // The filter takes the form "description|pattern" that Windows Forms file dialogs expect,
      // with the localized text as the description.
      filter = String.Format("{0}|*.mph", filter);

      string title = _Localisation.LocalizeAndCapitalize("Open_model", false);

      try
      {
        // The incoming filename goes to the dialog setup together with the title and filter; an
        // empty string passes no preset name.
        _Dialog.ShowOpenFileDialog(title, filter, filename);
        // Any result other than OK returns the empty string, and the finally block still disposes
        // the dialog.
        if (_Dialog.OpenFileDialog.ShowDialog() != DialogResult.OK)
        {
          return result;
        }

        result = _Dialog.OpenFileDialog.FileName;
      }
      finally
      {
        if (_Dialog != null)
        {
          _Dialog.Dispose();
          _Dialog = null;
        }
      }

      return result;
    }
  }
}
