/*
 * Checks that ManagedTextRenderer reads and writes the static font-family and bounding-box state
 * held in Module1.
 */
using cstextrenderer;
using Xunit;

namespace Tests.cstextrenderer
{
    public class TextRendererTests
    {
        [Fact]
        public void TheTextRendererCountsItsFontFamiliesAndSwitchesBoundingBoxes()
        {
            // The list is static, so it is cleared first to leave exactly the two names added
            // here.
            Module1.fltxtFontFamilies.Clear();
            Module1.fltxtFontFamilies.AddRange(new[] { "Serif", "Sans" });
            Assert.Equal(2, ManagedTextRenderer.getNumberOfFontFamilies());

            ManagedTextRenderer.setShowBoundingBoxes(true);
            Assert.True(Module1.fltxtShowBoundingBoxes);
            ManagedTextRenderer.setShowBoundingBoxes(false);
            Assert.False(Module1.fltxtShowBoundingBoxes);
        }
    }
}
