using System;
using Rennetor.LiveLink.Excel.Core;
using Xunit;

namespace Tests.Excel
{
    public class ResultsActionCoreTests : IDisposable
    {
        private readonly LinkedModel _Linked = new LinkedModel();

        public void Dispose()
        {
            _Linked.Dispose();
        }

        [Fact]
        public void AResultTableComesWithItsHeadersAndAnEmptyOneWithNothing()
        {
            var table = _Linked.Model.result().table().create("tbl1", "Table");
            _Linked.Model.result().table().create("tbl2", "Table");
            table.addColumns(new[] { "Time (s)", "T (K)" }, new[] { new[] { 0.0, 293.0 }, new[] { 1.0, 300.5 } });
            var results = new ResultsActionCore();

            results.GetTableData(_Linked.Service, "tbl2");
            Assert.Null(results.Data);

            results.GetTableData(_Linked.Service, "tbl1");
            Assert.Equal(new[] { "Time (s)", "T (K)" }, results.Headers);
            Assert.Equal(new[] { new[] { 0.0, 293.0 }, new[] { 1.0, 300.5 } }, results.Data);
        }

        [Fact]
        public void DerivedValuesAreEvaluatedIntoATableOfTheirOwnAndTheFeatureKeepsItsTable()
        {
            var result = _Linked.Model.result();
            _Linked.Model.sol().create("sol1");
            result.dataset().create("dset1", "Solution").set("solution", "sol1");
            result.table().create("tbl1", "Table");
            var evaluation = result.numerical().create("gev1", "EvalGlobal");
            evaluation.set("data", "dset1");
            evaluation.set("expr", "T");
            evaluation.set("table", "tbl1");
            var results = new ResultsActionCore();

            results.GetDerivedData(_Linked.Service, "gev1");

            Assert.Equal("tbl1", evaluation.getString("table"));
            Assert.Equal("all", evaluation.getString("innerinput"));
            Assert.Equal(new[] { "tbl1" }, result.table().tags());
            // The stand-in computes nothing: the table evaluated into stays empty.
            Assert.Empty(results.Data);
        }
    }
}
