/*
 * Describes a model entry: its file name, GUID, tag, model service and owning workbook and
 * worksheet. Only ModelImage can be reassigned.
 */
using Microsoft.Office.Interop.Excel;
using System;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IRennetorModelInfo
    {
        string Filename { get; }

        string Guid { get; }

        Interfaces.IRennetorModelService RennetorModelService { get; }

        IImageProxy ModelImage { get; set; }

        string Tag { get; }

        string ToString();
        string WorkbookName { get; }

        string WorksheetName { get; }

        Microsoft.Office.Interop.Excel.Worksheet WS { get; }
    }
}
