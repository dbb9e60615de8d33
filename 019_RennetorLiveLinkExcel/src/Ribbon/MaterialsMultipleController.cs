/*
 * Connects a batch-material view to a command that must be a MaterialBatch, copying values between
 * the two in both directions. Bind runs from the constructor and pushes every label, button text,
 * file list, selection and grid row from the batch into the view. The click handlers open the
 * selected workbook in Excel, browse for a source directory, or start the batch creation. A change
 * to the directory text rescans that folder for Excel files and replaces the file list in both the
 * batch and the view.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Diagnostics;
  using System.IO;
  using Microsoft.Office.Interop.Excel;
  using System.Reflection;
  using Rennetor.LiveLink.Excel.Core.Interfaces;
  using Rennetor.LiveLink.Excel.Core.Util;

  [ExcludeFromCodeCoverage]
  public class MaterialsMultipleController : IMaterialsMultipleController
  {
    private readonly ICommand _Command;
    private readonly IMaterialsMultipleView _View;

    public MaterialsMultipleController(IMaterialsMultipleView view, ICommand command)
    {
      if (view == null)
        throw new ArgumentNullException("view");

      if (command == null)
        throw new ArgumentNullException("command");

      _View = view;
      _Command = command;

      Bind();
    }

    public void Bind()
    {
      // The command must be a MaterialBatch: for any other ICommand the as-cast yields null and
      // the first property read throws. The same cast is repeated in every handler below.
      var materialBatch = _Command as MaterialBatch;
      _View.Title = materialBatch.Title;
      _View.AppendRadioButton = materialBatch.AppendRadioButton;
      _View.CloseButton = materialBatch.CloseButton;
      _View.DirectoryLabel = materialBatch.DirectoryLabel;
      _View.FilesLabel = materialBatch.FilesLabel;
      _View.FormIcon = materialBatch.FormIcon;
      _View.KeepDataGridViewColumnHeader = materialBatch.KeepDataGridViewColumnHeader;
      _View.NameDataGridViewColumnHeader = materialBatch.NameDataGridViewColumnHeader;
      _View.NewRadioButton = materialBatch.NewRadioButton;
      _View.OpenButton = materialBatch.OpenButton;
      _View.OutputGroupBox = materialBatch.OutputGroupBox;
      _View.PropertiesLabel = materialBatch.PropertiesLabel;
      _View.RangeDataGridViewColumnHeader = materialBatch.RangeDataGridViewColumnHeader;
      _View.RunButton = materialBatch.RunButton;
      _View.SheetLabel = materialBatch.SheetLabel;
      _View.SubdirectoryCheckBox = materialBatch.SubdirectoryCheckBox;
      _View.TemplateGroupBox = materialBatch.TemplateGroupBox;
      _View.UpdateFilesButton = materialBatch.UpdateFilesButton;
      _View.WorkBookLabel = materialBatch.WorkBookLabel;
      _View.FilesList = materialBatch.FilesList;
      _View.FilesListSelected = materialBatch.FilesListSelected;
      _View.SourceGroupBox = materialBatch.SourceGroupBox;
      _View.DataGridRows = materialBatch.DataGridRows;
      _View.TemplateTextBox = materialBatch.TemplateTextBox;
      _View.SheetTextBox = materialBatch.SheetTextBox;
    }

    public void OnOpenButtonClick()
    {
      // A negative index means nothing is selected in the list, so nothing is opened.
      if (_View.FilesListSelected < 0) return;

      var materialBatch = _Command as MaterialBatch;
      // The view's selected index is used directly as the index into the batch's FilesList, so
      // both must hold the same list in the same order.
      var filename = materialBatch.FilesList[_View.FilesListSelected];
      Debug.WriteLine(filename);
      // A listed file may have been moved or deleted since the scan; such entries are skipped
      // silently.
      if (!File.Exists(filename)) return;

      // Each Missing.Value fills one of the fourteen optional COM parameters of Workbooks.Open, so
      // Excel uses its defaults for them.
      Globals.ThisAddIn.Application.Workbooks.Open(filename,
        Missing.Value, Missing.Value, Missing.Value, Missing.Value,
        Missing.Value, Missing.Value, Missing.Value, Missing.Value,
        Missing.Value, Missing.Value, Missing.Value, Missing.Value,
        Missing.Value, Missing.Value);
    }

    public void OnBrowseButtonClick()
    {
      var materialBatch = _Command as MaterialBatch;
      // The view's current text is given to the batch first so Browse works from it; the result is
      // copied back only when the batch sets UpdateDirectoryTextBox.
      materialBatch.DirectoryTextBox = _View.DirectoryTextBox;
      materialBatch.Browse();
      if (materialBatch.UpdateDirectoryTextBox)
        _View.DirectoryTextBox = materialBatch.DirectoryTextBox;
    }

    public void OnNewButtonClick()
    {
      var materialBatch = _Command as MaterialBatch;
      materialBatch.MaterialMultiCreate();
    }

    public void OnDirectoryTextBoxTextChanged()
    {
      var directory = _View.DirectoryTextBox;
      // This runs on every text change, so partly typed or invalid paths are ignored and the
      // previous file list stays.
      if (!Directory.Exists(directory))
        return;

      // The subdirectory check box switches between a recursive search and the top folder only.
      var searchOption = (_View.SubdirectoryCheckBoxChecked ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
      string[] files;
      try
      {
        // The pattern "*.xls*" matches any extension that begins with xls, for example .xls, .xlsx
        // and .xlsm.
        files = Directory.GetFiles(directory, "*.xls*", searchOption);
      }
      catch (UnauthorizedAccessException)
      {
        // A protected folder in the tree stops the scan; the file list stays as it was.
        return;
      }
      var materialBatch = _Command as MaterialBatch;
      // The old list is cleared before the new array is assigned, and the view then receives the
      // same array through FilesListClear.
      materialBatch.ClearFilesList();
      materialBatch.FilesList = files;
      _View.FilesListClear = materialBatch.FilesList;
    }
  }
}
