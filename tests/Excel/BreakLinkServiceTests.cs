/*
 * Checks that BreakLinkService, given a range, removes only what the link put there. A comment
 * starting with the parameters header and the link's named range over that range are removed. A
 * user's comment and a user's name inside the range stay, and so do a variables comment and a link
 * name outside it.
 */
using Rennetor.LiveLink.Excel.Core.Services;
using Xunit;

namespace Tests.Excel
{
    public class BreakLinkServiceTests
    {
        [Fact]
        public void BreakingALinkRemovesTheLinksCommentsAndNamesButNotTheUsersOwn()
        {
            using (var host = new ExcelHost())
            {
                host.Cell("B2").AddComment("RENNETOR Parameters\ntype=all\nsplit=off\nresults=false\nnamedrange=\"LLfEx_0001\"");
                host.Cell("C3").AddComment("checked by Ann");
                host.Cell("H9").AddComment("RENNETOR Variables\ntag=\"var1\"");
                // The link's named range covers exactly the range the service is given.
                host.Book.Names.Add("LLfEx_0001", host.Sheet.Range["B2", "E4"]);
                host.Book.Names.Add("LLfEx_0002", host.Cell("H9"));
                // A user's name placed inside the range, so removal has to go by the name itself,
                // not by position.
                host.Book.Names.Add("Budget", host.Cell("B3"));

                var service = new BreakLinkService(host);
                service.ClearComment(host.Sheet.Range["B2", "E4"]);
                // Comments are cleared first, then names, over the same range.
                service.ClearNamedRange(host.Sheet.Range["B2", "E4"]);

                Assert.Null(host.Cell("B2").Comment);
                Assert.Equal("checked by Ann", host.Cell("C3").Comment.Text());
                Assert.NotNull(host.Cell("H9").Comment);
                // Only the link name inside the range is gone; the one at H9 lies outside it.
                Assert.Equal(new[] { "Budget", "LLfEx_0002" }, host.NameList());
            }
        }
    }
}
