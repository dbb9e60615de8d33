/*
 * Checks that variables_all writes a linked model's variables into the sheet. Each name gets a
 * row, with its expression and description in the next columns, and a link comment on the name's
 * cell naming its node and scope. The UI script records and closes any form, so a null record
 * means the command ran without a message.
 */
using Tests.ApplicationsLaunching;
using Tests.ModelApi;
using Xunit;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// The ribbon's jobs on a linked model: what they write into the sheet and do on the server.
    /// </summary>
    public class SheetJobsTests
    {
        [Fact]
        public void VariablesAreWrittenWithTheirExpressionsAndALinkCommentPerName()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var model = loaded.Link().Model;
                model.variable().create("var1");
                model.variable("var1").set("L", "2[m]");
                model.variable("var1").descr("L", "Length");

                string shown = null;
                using (Ui.Script(form => { shown = form.Text + (string)form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(form); form.Close(); return true; }))
                    loaded.Click("variables_all");
                Assert.True(shown == null, shown);

                Assert.Equal("L", (string)loaded.Excel.Cell("A2").Value2);
                Assert.Equal("2[m]", (string)loaded.Excel.Cell("B2").Value2);
                Assert.Equal("Length", (string)loaded.Excel.Cell("C2").Value2);
                Assert.Contains("tag=var1", loaded.Excel.Cell("A2").Comment.Text());
                // In the comment, the scope line root comes directly before the node's tag.
                Assert.Contains("scope=root\ntag=var1", loaded.Excel.Cell("A2").Comment.Text());
            }
        }
    }
}
