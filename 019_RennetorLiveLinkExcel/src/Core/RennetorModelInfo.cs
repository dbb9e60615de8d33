using System;
using Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using VelteLix;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// A loaded model and the workbook (known by its document property guid) and sheet it is
    /// linked to.
    /// </summary>
    public class RennetorModelInfo : IRennetorModelInfo
    {
        public RennetorModelInfo(IRennetorModelService rennetorModelService, Workbook workbook, Worksheet worksheet, string guid)
        {
            if (rennetorModelService == null)
            {
                throw new ArgumentNullException("rennetorModelService");
            }
            RennetorModelService = rennetorModelService;
            WS = worksheet;
            Guid = guid;
            WorkbookName = workbook.Name;
            WorksheetName = worksheet.Name;
            Tag = ((ModelEntity)rennetorModelService.Model).tag();
        }

        public string Filename
        {
            get { return RennetorModelService.Model.getFilePath(); }
        }

        public string Guid { get; private set; }

        public IRennetorModelService RennetorModelService { get; private set; }

        public IImageProxy ModelImage { get; set; }

        public string Tag { get; private set; }

        public string WorkbookName { get; private set; }

        public string WorksheetName { get; private set; }

        public Worksheet WS { get; private set; }

        public override string ToString()
        {
            return string.Format("{0} ({1}, {2})", Tag, WorkbookName, WorksheetName);
        }
    }
}
