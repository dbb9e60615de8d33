/*
 * Keeps model entries tied to workbooks and worksheets, tracks a current model and hands out
 * unique model tags.
 */
using Microsoft.Office.Interop.Excel;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IRennetorModels
    {
        IRennetorModelInfo Add(
            IRennetorModelService rennetorModelService, Workbook workBook, Worksheet workSheet);

        void ClearModels();

        IRennetorModelService GetCurrentModel();

        IRennetorModelInfo GetCurrentModelInfo();

        IRennetorModelInfo GetModel(Workbook workBook);

        IRennetorModelInfo GetModel(Worksheet workSheet);

        void Remove(IRennetorModelService model);
        /// <summary>
        /// Takes the concrete RennetorModelInfo class, while the getters return IRennetorModelInfo.
        /// </summary>
        void SetCurrentModelInfo(RennetorModelInfo modelInfo);
        string GetUniqueModelTag(string tag);
    }
}
