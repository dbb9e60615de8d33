/*
 * Controller and view contracts for a batch materials dialog. Its inputs are a template workbook
 * and sheet, a source directory with a subdirectory option, a file list, and a grid with name,
 * range and keep columns. The controller's browse, directory-change, new and open handlers take no
 * arguments, so they must read current values from the view. FilesListFont and FilesListWidth are
 * read-only, which lets a controller measure entries against the list's width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    internal interface IMaterialsMultipleController : IFormController
    {
        void OnBrowseButtonClick();

        void OnDirectoryTextBoxTextChanged();

        void OnNewButtonClick();

        void OnOpenButtonClick();
    }

    public interface IMaterialsMultipleView
    {
        string Title { get; set; }
        Icon FormIcon { get; set; }
        string TemplateGroupBox { get; set; }
        string WorkBookLabel { get; set; }
        string SheetLabel { get; set; }
        string PropertiesLabel { get; set; }
        string NameDataGridViewColumnHeader { get; set; }
        string RangeDataGridViewColumnHeader { get; set; }
        string KeepDataGridViewColumnHeader { get; set; }
        string SourceGroupBox { get; set; }
        string DirectoryLabel { get; set; }
        string SubdirectoryCheckBox { get; set; }
        bool SubdirectoryCheckBoxChecked { get; set; }
        string FilesLabel { get; set; }
        string UpdateFilesButton { get; set; }
        string OpenButton { get; set; }
        string OutputGroupBox { get; set; }
        string NewRadioButton { get; set; }
        string AppendRadioButton { get; set; }
        string RunButton { get; set; }
        string CloseButton { get; set; }
        int FilesListSelected { get; set; }
        /// <summary>
        /// FilesListSelected is a position in this array and is meaningful only within its bounds.
        /// </summary>
        string[] FilesList { get; set; }
        string[] FilesListClear { get; set; }
        Font FilesListFont { get; }
        int FilesListWidth { get; }
        string DirectoryTextBox { get; set; }
        /// <summary>
        /// Each grid row is an untyped object array, so cell types are not checked at compile time.
        /// </summary>
        List<Object[]> DataGridRows { get; set; }
        string TemplateTextBox { get; set; }
        string SheetTextBox { get; set; }
    }
}
