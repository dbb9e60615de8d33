using System;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Ribbon;
using Tests.Excel;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// The add-in loaded into the Excel stand-in as Excel loads it: ThisAddIn, the ribbon and its
    /// custom UI, the ribbon's onLoad, startup. Clicks go through the ribbon's own callback.
    /// </summary>
    sealed class LoadedAddIn : IDisposable
    {
        public readonly ExcelHost Excel = new ExcelHost();
        public readonly ThisAddIn AddIn;
        public readonly Ribbon Ribbon;
        public readonly XDocument CustomUI;

        public LoadedAddIn()
        {
            AddIn = new ThisAddIn(Excel.Excel, new CustomTaskPaneCollection());
            Ribbon = (Ribbon)AddIn.CreateRibbonExtensibilityObject();
            CustomUI = XDocument.Parse(Ribbon.GetCustomUI("Microsoft.Excel.Workbook"));
            Ribbon.Ribbon_Load(new RibbonUI());
            AddIn.Startup();
        }

        /// <summary>
        /// The ids of the ribbon's buttons, as its XML names them.
        /// </summary>
        public string[] ButtonIds
        {
            get
            {
                return CustomUI.Descendants().Where(e => (string)e.Attribute("onAction") == "RibbonClickCallback")
                    .Select(e => (string)e.Attribute("id")).ToArray();
            }
        }

        /// <summary>
        /// A model made on the server stand-in and made the sheet's current model, as connect does.
        /// </summary>
        public IRennetorModelService Link()
        {
            var builder = Ribbon.Builder;
            builder.Globals.IsConnected = true;
            var model = builder.CreateModelUtility().Create("model1");
            var info = builder.Globals.RennetorModels.Add(model, Excel.Book, Excel.Sheet);
            builder.Globals.RennetorModels.SetCurrentModelInfo((RennetorModelInfo)info);
            return model;
        }

        public void Click(string id)
        {
            Ribbon.RibbonClickCallback(new RibbonControl(id));
        }

        public void Dispose()
        {
            AddIn.Shutdown();
            Excel.Dispose();
        }

        private sealed class RibbonUI : IRibbonUI
        {
            public void Invalidate()
            {
            }

            public void InvalidateControl(string ControlID)
            {
            }

            public void ActivateTab(string ControlID)
            {
            }
        }
    }
}
