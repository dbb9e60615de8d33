/*
 * Checks which functions GetSupportedTags offers for writing and how GetSupportedFeatures labels
 * them.
 */
using System;
using Xunit;

namespace Tests.Excel
{
    public class RennetorModelServiceTests : IDisposable
    {
        private readonly LinkedModel _Linked = new LinkedModel();

        public void Dispose()
        {
            _Linked.Dispose();
        }

        [Fact]
        public void TheFunctionsThatCanBeWrittenIncludeThoseInsideASwitch()
        {
            var functions = _Linked.Model.func();
            functions.create("an1", "Analytic");
            functions.create("pw1", "Piecewise");
            functions.create("sw1", "FunctionSwitch").feature().create("rn1", "Random");
            _Linked.Model.func("sw1").feature().create("pw2", "Piecewise");
            _Linked.Model.func("sw1").feature("rn1").name("Noise");

            var supported = _Linked.Service.GetSupportedTags();

            // Piecewise functions are left out, even inside the switch. A nested tag reads
            // parent.child, and its label uses the child's name with the full tag in parentheses,
            // so rn1 named Noise reads sw1.Noise (sw1.rn1).
            Assert.Equal(new[] { "an1", "sw1.rn1" }, supported);
            Assert.Equal(new[] { "an1 (an1)", "sw1.Noise (sw1.rn1)" }, _Linked.Service.GetSupportedFeatures(supported));
        }
    }
}
