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

  /// <summary>
  /// Controller for the multiple-material form: copies labels and state from the command into the
  /// view, and turns view events into calls on that command.
  /// </summary>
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
      // The command is assumed to be a MaterialBatch; any other ICommand gives null here and the
      // first property read throws.
      var list = _Command as MaterialBatch;
      _View.Title = list.Title;
      _View.AppendRadioButton = list.AppendRadioButton;
      _View.CloseButton = list.CloseButton;
      _View.DirectoryLabel = list.DirectoryLabel;
      _View.FilesLabel = list.FilesLabel;
      _View.FormIcon = list.FormIcon;
      _View.KeepDataGridViewColumnHeader = list.KeepDataGridViewColumnHeader;
      _View.NameDataGridViewColumnHeader = list.NameDataGridViewColumnHeader;
      _View.NewRadioButton = list.NewRadioButton;
      _View.OpenButton = list.OpenButton;
      _View.OutputGroupBox = list.OutputGroupBox;
      _View.PropertiesLabel = list.PropertiesLabel;
      _View.RangeDataGridViewColumnHeader = list.RangeDataGridViewColumnHeader;
      _View.RunButton = list.RunButton;
      _View.SheetLabel = list.SheetLabel;
      _View.SubdirectoryCheckBox = list.SubdirectoryCheckBox;
      _View.TemplateGroupBox = list.TemplateGroupBox;
      _View.UpdateFilesButton = list.UpdateFilesButton;
      _View.WorkBookLabel = list.WorkBookLabel;
      _View.FilesList = list.FilesList;
      _View.FilesListSelected = list.FilesListSelected;
      _View.SourceGroupBox = list.SourceGroupBox;
      _View.DataGridRows = list.DataGridRows;
      _View.TemplateTextBox = list.TemplateTextBox;
      _View.SheetTextBox = list.SheetTextBox;
    }

    public void OnOpenButtonClick()
    {
      // A negative selection index means nothing is selected in the files list, so there is
      // nothing to open.
      if (_View.FilesListSelected < 0) return;

      var list = _Command as MaterialBatch;
      var filename = list.FilesList[_View.FilesListSelected];
      Debug.WriteLine(filename);
      // The list can hold a path that has since been moved or deleted; opening a missing file
      // would raise an Excel error.
      if (!File.Exists(filename)) return;

      Globals.ThisAddIn.Application.Workbooks.Open(filename,
        Missing.Value, Missing.Value, Missing.Value, Missing.Value,
        Missing.Value, Missing.Value, Missing.Value, Missing.Value,
        Missing.Value, Missing.Value, Missing.Value, Missing.Value,
        Missing.Value, Missing.Value);
    }

    public void OnBrowseButtonClick()
    {
      var list = _Command as MaterialBatch;
      // The current text is pushed to the batch first so Browse starts from it, and it is written
      // back only when the batch asks for that.
      list.DirectoryTextBox = _View.DirectoryTextBox;
      list.Browse();
      if (list.UpdateDirectoryTextBox)
        _View.DirectoryTextBox = list.DirectoryTextBox;
    }

    public void OnNewButtonClick()
    {
      var list = _Command as MaterialBatch;
      list.MaterialMultiCreate();
    }

    public void OnDirectoryTextBoxTextChanged()
    {
      var directory = _View.DirectoryTextBox;
      // Runs on every keystroke, so half-typed paths are common; the file list stays as it was
      // until the text names a real folder.
      if (!Directory.Exists(directory))
        return;

      var searchOption = (_View.SubdirectoryCheckBoxChecked ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
      // The pattern "*.xls*" takes .xls, .xlsx, .xlsm and similar workbook extensions.
      string[] files;
      try
      {
        files = Directory.GetFiles(directory, "*.xls*", searchOption);
      }
      catch (UnauthorizedAccessException)
      {
        // A protected folder in the tree stops the scan; the file list stays as it was.
        return;
      }
      var list = _Command as MaterialBatch;
      // The old list is cleared before the new array is set, so files from the previous folder
      // never linger in it.
      list.ClearFilesList();
      list.FilesList = files;
      _View.FilesListClear = list.FilesList;
    }
  }
}
