/*
 * Checks the server's model list through the model utility. It also checks the RennetorModels
 * registry, which ties a model service to the workbook and sheet it was added with.
 */
using System;
using Rennetor.LiveLink.Excel.Core;
using Xunit;

namespace Tests.Excel
{
    public class RennetorModelsTests : IDisposable
    {
        private readonly LinkedModel _Linked = new LinkedModel();

        public void Dispose()
        {
            _Linked.Dispose();
        }

        [Fact]
        public void TheServersModelsAreListedAndALinkedModelIsFoundByItsWorkbook()
        {
            var modelUtil = _Linked.Host.CreateModelUtility();
            modelUtil.Create("model2");
            Assert.Equal(new[] { "model1", "model2" }, modelUtil.Tags());
            Assert.Equal("model2", modelUtil.ModelName("model2"));

            var models = new RennetorModels();
            var book = _Linked.Host.Book;
            var sheet = _Linked.Host.Sheet;
            var info = models.Add(_Linked.Service, book, sheet);
            models.SetCurrentModelInfo((RennetorModelInfo)info);

            var other = _Linked.Host.Excel.Workbooks.Add();
            // Lookup works by workbook or by sheet, and a workbook that was never added gives null
            // even though a current model is set.
            Assert.Null(models.GetModel(other));
            Assert.Same(info, models.GetModel(book));
            Assert.Same(info, models.GetModel(sheet));
            Assert.Equal("model1", info.Tag);
            // The tag model1 is already taken, so the unique tag made from it is model11.
            Assert.Equal("model11", models.GetUniqueModelTag("model1"));
            Assert.Same(_Linked.Service, models.GetCurrentModel());

            models.Remove(_Linked.Service);
            Assert.Null(models.GetModel(book));
        }
    }
}
