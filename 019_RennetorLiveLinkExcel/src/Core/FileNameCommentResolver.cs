using System;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// The model file that the model cell's comment of the active sheet names.
    /// </summary>
    public class FileNameCommentResolver : IFileNameCommentResolver
    {
        private readonly IExcelUtil _ExcelUtil;
        private readonly IPropertiesUtil _PropertiesUtil;

        public FileNameCommentResolver(IExcelUtil excelUtil, IPropertiesUtil propertiesUtil)
        {
            if (excelUtil == null)
            {
                throw new ArgumentNullException("excelUtil");
            }
            if (propertiesUtil == null)
            {
                throw new ArgumentNullException("propertiesUtil");
            }
            _ExcelUtil = excelUtil;
            _PropertiesUtil = propertiesUtil;
        }

        public bool ModelCellFound { get; private set; }

        /// <summary>
        /// Selects the model cell and returns its file name; empty when there is no model cell.
        /// </summary>
        public string GetFilenameFromComment()
        {
            var cell = _ExcelUtil.FindModelCell(true);
            ModelCellFound = cell != null;
            if (!ModelCellFound)
            {
                return string.Empty;
            }
            _PropertiesUtil.Property = _ExcelUtil.GetComment(cell);
            return _PropertiesUtil.Get("filename") ?? string.Empty;
        }
    }
}
