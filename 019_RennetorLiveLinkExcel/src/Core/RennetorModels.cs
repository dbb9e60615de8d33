/*
 * Keeps a list of model entries, each tying a model service to an Excel workbook and worksheet,
 * plus one entry marked as current. Add gives the workbook a generated GUID in its custom document
 * properties if it has none, then creates or replaces the entry for that worksheet. Lookups find
 * entries by worksheet, by that stored GUID or by tag, and GetUniqueModelTag checks new tags
 * against the stored ones. The current entry changes only through SetCurrentModelInfo and
 * ClearModels; Remove leaves it as it is.
 */
namespace Rennetor.LiveLink.Excel.Core
{
    using System;
    using Rennetor.LiveLink.Excel.Core.Interfaces;
    using VelteLix;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Excel;
    using Excel = Microsoft.Office.Interop.Excel;
    using System.Collections.Generic;
    using System.Reflection;

    public class RennetorModels : IRennetorModels
    {
        /// <summary>
        /// Add keeps this list to one entry per worksheet, because it replaces the entry that
        /// GetModel(ws) finds instead of appending a second one.
        /// </summary>
        private List<RennetorModelInfo> modelinfo;
        private RennetorModelInfo currentmodelinfo;
        
        public RennetorModels()
        {
            // The constructor reuses ClearModels so that the list exists before any other call.
            this.ClearModels();
        }
        
        public void ClearModels()
        {
            this.modelinfo = new List<RennetorModelInfo>();
            this.currentmodelinfo = null;
        }

        public void SetCurrentModelInfo(RennetorModelInfo modelinfo)
        {
            this.currentmodelinfo = modelinfo;
        }

        public IRennetorModelInfo GetCurrentModelInfo()
        {
            return this.currentmodelinfo;
        }

        public IRennetorModelService GetCurrentModel()
        {
            if (this.currentmodelinfo == null)
            {
                return null;
            }
            return this.currentmodelinfo.RennetorModelService;
        }

        public IRennetorModelInfo Add(IRennetorModelService rennetorModelService, Excel.Workbook wb, Excel.Worksheet ws)
        {
            // The GUID is a custom document property, so it is saved with the workbook and read
            // back on later calls. After writing it, the code reads it again so that str holds the
            // stored text.
            string str = this.GetPropertyValue(wb, "_COMSOLGUID");
            if (str == null)
            {
                this.SetPropertyValue(wb, "_COMSOLGUID", Guid.NewGuid().ToString());
                str = this.GetPropertyValue(wb, "_COMSOLGUID");
            }
            RennetorModelInfo modelinfo = this.GetModel(ws) as RennetorModelInfo;
            if (modelinfo == null)
            {
                modelinfo = new RennetorModelInfo(rennetorModelService, wb, ws, str);
                this.modelinfo.Add(modelinfo);
            }
            else
            {
                // Replacing in place keeps the entry's position in the list while it takes the new
                // service, workbook and GUID.
                this.modelinfo[this.modelinfo.IndexOf(modelinfo)] = modelinfo = new RennetorModelInfo(rennetorModelService, wb, ws, str);
            }
            return modelinfo;
        }

        private void SetPropertyValue(Excel.Workbook wb, string name, string value)
        {
            Microsoft.Office.Core.DocumentProperties properties = wb.CustomDocumentProperties;
            properties.Add("_COMSOLGUID", false, MsoDocProperties.msoPropertyTypeString, value, Type.Missing);
        }

        private string GetPropertyValue(Excel.Workbook wb, string name)
        {
            Microsoft.Office.Core.DocumentProperties properties = wb.CustomDocumentProperties;
            foreach (Microsoft.Office.Core.DocumentProperty current in properties)
            {
                if (current.Name == name)
                {
                    // The first property with a matching name is used, and its value is converted
                    // with ToString.
                    return current.Value.ToString();
                }
            }
            return null;
        }

        public void Remove(IRennetorModelService rennetorModelService)
        {
            if (rennetorModelService != null)
            {
                // Entries are matched by tag, and only the first entry with an equal tag is
                // removed. Returning right after Remove ends the loop before the enumerator moves
                // on. A null service is ignored.
                string str = ((ModelEntity) rennetorModelService.Model).tag();
                foreach (RennetorModelInfo info in this.modelinfo)
                {
                    if (info.Tag == str)
                    {
                        this.modelinfo.Remove(info);
                        return;
                    }
                }
            }
        }

        public IRennetorModelInfo GetModel(Excel.Worksheet ws)
        {
            foreach (RennetorModelInfo info in this.modelinfo)
            {
                // Worksheets are compared by reference, so a match needs the same worksheet object
                // that was passed to Add.
                if (info.WS == ws)
                {
                    return info;
                }
            }
            return null;
        }

        public IRennetorModelInfo GetModel(Excel.Workbook wb)
        {
            // If the workbook has no stored GUID, guid is null, and only an entry whose Guid is
            // null would match.
            string guid = this.GetPropertyValue(wb, "_COMSOLGUID");
            foreach (RennetorModelInfo info in this.modelinfo)
            {
                if (info.Guid == guid)
                {
                    return info;
                }
            }
            return null;
        }

        public string GetUniqueModelTag(string tag)
        {
            bool flag = true;
            foreach (RennetorModelInfo info in this.modelinfo)
            {
                if (info.Tag == tag)
                {
                    flag = false;
                    break;
                }
            }
            if (flag)
            {
                return tag;
            }
            // For example, if "Model" and "Model1" are both taken, the tag "Model" returns
            // "Model2". Suffixes 1 through 99 are tried in order, and if all of them are taken,
            // the literal "error" is returned.
            for (int i = 1; i < 100; i++)
            {
                string str = tag + i;
                flag = true;
                foreach (RennetorModelInfo info2 in this.modelinfo)
                {
                    if (info2.Tag == str)
                    {
                        flag = false;
                        break;
                    }
                }
                if (flag)
                {
                    return str;
                }
            }
            return "error";
        }
    }
}
