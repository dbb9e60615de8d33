/*
 * Declares material handling between worksheet ranges and the model: checking names and properties
 * in ranges, reading sheet data, creating materials singly, appended or in batches from data
 * files, and exporting constant and field data. It also writes comments that tie a range to a
 * name, a property or a model input, and exposes a list of dialog property sets. The interface
 * extends IDisposable, so whoever owns an instance should dispose it.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IMaterialUtil : System.IDisposable {
        bool CheckRennetor();
        bool CheckNames(Range range);

        void Create(bool append);
        void CreateBatch(string[] dataFilenames);
        void ExportConstantData();
        void ExportData();
        void ExportFieldData();
        string GetMaterialFilesPath();
        void MaterialCreate(bool append);
        bool ReadSheetData();

        void SetCommentModelInput(Range range, string cellContent,
            IDialogProperties dialogProperties);

        void SetCommentName(Range range, string val, string name);

        void SetCommentProp(Range range, string cellContent,
            IDialogProperties dialogProperties);

        void SetMaterialFilename(string fileName);
        IList<IDialogProperties> Properties { get; set; }

        #region batchapi
        /// <summary>
        /// Like CreateBatch, this takes an array of data filenames; it is grouped under the batch
        /// API region.
        /// </summary>
        void MaterialMultiCreate(string[] dataFilenames);
        #endregion
        bool CheckProps(Range range);
    }
}
