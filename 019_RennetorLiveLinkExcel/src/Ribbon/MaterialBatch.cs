/*
 * Holds the state of the materials-from-workbooks form and the actions that form calls. The
 * constructor takes the sheet from GetOrAddActiveSheet as the template and records its workbook
 * and sheet names. It starts with no grid rows, no files, no file selection and an empty folder.
 * Execute shows MaterialsMultipleForm modally over this object. The form reads the localized
 * captions, edits FilesList and DirectoryTextBox, and calls Browse, ClearFilesList and
 * MaterialMultiCreate. MaterialMultiCreate hands the current FilesList to a MaterialUtil that
 * lives only for that call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Materials from many workbooks: the active sheet is the template, the workbooks are those of
    /// a folder; Run makes one material file from them all.
    /// </summary>
    public class MaterialBatch : ICommand
    {
        private readonly IRibbonServiceBuilder _Builder;
        private readonly IRennetorModelService _RennetorModelService;
        private readonly ILiveLinkRibbon _Ribbon;
        private readonly ILocalisationResolver _Localisation;

        public MaterialBatch(IRibbonServiceBuilder builder, IRennetorModelService rennetorModelService, ILiveLinkRibbon ribbon)
        {
            // The builder is checked before use because it is called three lines below.
            _Builder = builder ?? throw new ArgumentNullException("builder");
            _RennetorModelService = rennetorModelService;
            _Ribbon = ribbon;
            _Localisation = builder.CreateLocalisationResolver();
            var sheet = builder.CreateExcelActive().GetOrAddActiveSheet();
            // A worksheet's Parent is its workbook, and this cast relies on that to read the
            // workbook's name.
            TemplateTextBox = ((Microsoft.Office.Interop.Excel.Workbook)sheet.Parent).Name;
            SheetTextBox = sheet.Name;
            DataGridRows = new List<object[]>();
            FilesList = new string[0];
            // -1 means nothing is selected, which matches the empty file list.
            FilesListSelected = -1;
            DirectoryTextBox = string.Empty;
        }

        public string Title { get { return _Localisation.LocalizeAndCapitalize("Materials_from_workbooks", false); } }
        public Icon FormIcon { get { return Icon.FromHandle(Properties.Resources.llexcel_material_multiple.GetHicon()); } }
        public string TemplateGroupBox { get { return _Localisation.LocalizeAndCapitalize("Template", false); } }
        public string WorkBookLabel { get { return string.Format("{0}:", _Localisation.Localize("Workbook")); } }
        public string SheetLabel { get { return string.Format("{0}:", _Localisation.Localize("Sheet")); } }
        public string PropertiesLabel { get { return string.Format("{0}:", _Localisation.Localize("Properties")); } }
        public string NameDataGridViewColumnHeader { get { return _Localisation.Localize("Name"); } }
        public string RangeDataGridViewColumnHeader { get { return _Localisation.Localize("Range"); } }
        public string KeepDataGridViewColumnHeader { get { return _Localisation.Localize("Keep"); } }
        public string SourceGroupBox { get { return _Localisation.LocalizeAndCapitalize("Source", false); } }
        public string DirectoryLabel { get { return string.Format("{0}:", _Localisation.Localize("Directory")); } }
        public string SubdirectoryCheckBox { get { return _Localisation.Localize("Include_subdirectories"); } }
        public string FilesLabel { get { return string.Format("{0}:", _Localisation.Localize("Files")); } }
        public string UpdateFilesButton { get { return _Localisation.Localize("Update"); } }
        public string OpenButton { get { return _Localisation.Localize("Open"); } }
        public string OutputGroupBox { get { return _Localisation.LocalizeAndCapitalize("Output", false); } }
        public string NewRadioButton { get { return _Localisation.Localize("New"); } }
        public string AppendRadioButton { get { return _Localisation.Localize("Append"); } }
        public string RunButton { get { return _Localisation.Localize("Run"); } }
        public string CloseButton { get { return _Localisation.Localize("Close"); } }

        public string TemplateTextBox { get; private set; }
        public string SheetTextBox { get; private set; }
        public List<object[]> DataGridRows { get; private set; }
        public string[] FilesList { get; set; }
        public int FilesListSelected { get; set; }
        public string DirectoryTextBox { get; set; }
        /// <summary>
        /// Tells the form whether the last Browse replaced DirectoryTextBox, so the form knows
        /// whether to refresh its folder box.
        /// </summary>
        public bool UpdateDirectoryTextBox { get; private set; }

        public void Execute()
        {
            using (var form = new MaterialsMultipleForm(this))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// The folder dialog; a chosen folder replaces the typed one.
        /// </summary>
        public void Browse()
        {
            using (var dialog = _Builder.CreateDialogService())
            {
                dialog.ShowFolderBrowserDialog();
                // Only a non-empty path to an existing folder counts. A cancelled dialog or a
                // vanished folder sets the flag false and keeps the typed folder.
                UpdateDirectoryTextBox = !string.IsNullOrEmpty(dialog.FileName) && Directory.Exists(dialog.FileName);
                if (UpdateDirectoryTextBox)
                {
                    DirectoryTextBox = dialog.FileName;
                }
            }
        }

        public void ClearFilesList()
        {
            // An empty array is used rather than null, so the form can always iterate the list.
            // The selection goes back to -1 because no item remains.
            FilesList = new string[0];
            FilesListSelected = -1;
        }

        public void MaterialMultiCreate()
        {
            using (var materialUtil = new MaterialUtil(_Builder, _RennetorModelService, _Ribbon))
            {
                // The list is taken as it stands at the moment of the call. An empty list is
                // passed on unchanged.
                materialUtil.MaterialMultiCreate(FilesList);
            }
        }
    }
}
