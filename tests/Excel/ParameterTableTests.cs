/*
 * Checks that ParameterTable lists the model's parameters as a grid of name, expression,
 * description and evaluated value. It also checks the six-column form returned by
 * GetParamTable(service, false, true).
 */
using System;
using Rennetor.LiveLink.Excel.Core;
using Xunit;

namespace Tests.Excel
{
    public class ParameterTableTests : IDisposable
    {
        private readonly LinkedModel _Linked = new LinkedModel();

        public void Dispose()
        {
            _Linked.Dispose();
        }

        [Fact]
        public void TheTableGivesEachParameterWithItsEvaluatedValueAndUnit()
        {
            var parameters = _Linked.Model.param();
            parameters.set("L", "2[m]");
            parameters.set("A", "L^2/4");
            parameters.descr("A", "Area");
            parameters.set("n", 3.0, "Count");

            var table = new ParameterTable().GetParamTable(_Linked.Service);
            var split = new ParameterTable().GetParamTable(_Linked.Service, false, true);

            // With L = 2[m], A = L^2/4 evaluates to 1[m^2]. The parameter n, set from the number
            // 3.0, is written as 3 and has no unit.
            Assert.Equal(new[,] { { "L", "2[m]", "", "2[m]" }, { "A", "L^2/4", "Area", "1[m^2]" }, { "n", "3", "Count", "3" } }, table);
            Assert.Equal(new[] { "A", "L^2/4", "", "Area", "1", "m^2" }, new[] { split[1, 0], split[1, 1], split[1, 2], split[1, 3], split[1, 4], split[1, 5] });
        }
    }
}
