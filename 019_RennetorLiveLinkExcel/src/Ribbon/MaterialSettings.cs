using System;
using Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The material settings dialog: which cells of the active sheet hold the material names, the
    /// property names and, for field dependent data, the field variable; OK writes them into the
    /// cells' comments, where the material commands read them.
    /// </summary>
    public class MaterialSettings : ICommand
    {
        private readonly ILiveLinkRibbon _Ribbon;

        public MaterialSettings(IRibbonServiceBuilder builder, ILiveLinkRibbon ribbon)
        {
            Builder = builder ?? throw new ArgumentNullException("builder");
            _Ribbon = ribbon;
        }

        public IRibbonServiceBuilder Builder { get; private set; }
        public IMaterialUtil MaterialUtil { get; private set; }
        public IExcelUtil ExcelUtil { get; private set; }
        public Worksheet Sheet { get; private set; }

        public void Execute()
        {
            Sheet = Builder.CreateExcelActive().GetOrAddActiveSheet();
            using (MaterialUtil = new MaterialUtil(Builder, null, _Ribbon))
            using (ExcelUtil = Builder.CreateExcelUtil())
            using (var form = new MaterialsDialogForm(this))
            {
                form.ShowDialog();
            }
        }
    }
}
