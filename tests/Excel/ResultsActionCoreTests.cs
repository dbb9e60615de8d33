/*
 * Checks how ResultsActionCore fills its Headers and Data properties from the model's results. The
 * calls cover reading a result table, evaluating a derived-value feature into its table, and
 * evaluating an expression at given points. Each call is followed by reading those two properties.
 * The tests also check that no extra feature or table is left in the model.
 */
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
            // tbl2 has no columns, so Data stays null rather than becoming an empty array.
            Assert.Null(results.Data);

            results.GetTableData(_Linked.Service, "tbl1");
            Assert.Equal(new[] { "Time (s)", "T (K)" }, results.Headers);
            Assert.Equal(new[] { new[] { 0.0, 293.0 }, new[] { 1.0, 300.5 } }, results.Data);
        }

        [Fact]
        public void DerivedValuesAreEvaluatedIntoATableOfTheirOwnAndTheFeatureKeepsItsTable()
        {
            var result = _Linked.Model.result();
            _Linked.Model.param().set("L", "2[m]");
            _Linked.Model.study().create("std1").create("stat", "Stationary");
            // Running the study gives the dataset dset1 that the evaluation names.
            _Linked.Model.study("std1").run();
            result.table().create("tbl1", "Table");
            var evaluation = result.numerical().create("gev1", "EvalGlobal");
            evaluation.set("data", "dset1");
            evaluation.set("expr", "2*L");
            evaluation.set("table", "tbl1");
            var results = new ResultsActionCore();

            results.GetDerivedData(_Linked.Service, "gev1");

            // The feature keeps its own table, no second table appears, and innerinput ends as
            // all.
            Assert.Equal("tbl1", evaluation.getString("table"));
            Assert.Equal("all", evaluation.getString("innerinput"));
            Assert.Equal(new[] { "tbl1" }, result.table().tags());
            Assert.Equal(new[] { "2*L (m)" }, results.Headers);
            // 2*L with L = 2[m] gives 4 m: one row with one column, headed by the expression and
            // its unit.
            Assert.Equal(new[] { new[] { 4.0 } }, results.Data);
        }

        [Fact]
        public void APointEvaluationGivesARowPerPointAndLeavesNoFeatureOrTableBehind()
        {
            var model = _Linked.Model;
            model.param().set("L", "2[m]");
            model.study().create("std1").create("stat", "Stationary");
            model.study("std1").run();
            var results = new ResultsActionCore();

            results.GetEvalPointSolNum(_Linked.Service, "L/2+1[m]", "dset1", new[] { 1, 3 });

            Assert.Equal(new[] { "Point", "L/2+1[m] (m)" }, results.Headers);
            // Each row holds the point number, then the value, and L/2+1[m] = 2 m at both point 1
            // and point 3.
            Assert.Equal(new[] { new[] { 1.0, 2.0 }, new[] { 3.0, 2.0 } }, results.Data);
            Assert.Empty(model.result().numerical().tags());
            Assert.Empty(model.result().table().tags());
        }
    }
}
