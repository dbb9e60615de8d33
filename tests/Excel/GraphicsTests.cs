/*
 * Runs against a live API connection. It builds a model whose plot group pg1 holds one surface
 * plot, then checks the graphics path through the COM service builder. An export feature writes
 * the plot to a temporary PNG and must then remove its export node. The extractor returns the same
 * 320 by 240 image as a bitmap. A failed export must also leave no node behind.
 */
using System.Drawing;
using System.IO;
using RallaVik;
using Rennetor.LiveLink.Excel.Core.Services;
using Tests.ModelApi;
using VelteLix.Util;
using Xunit;

namespace Tests.Excel
{
    public class GraphicsTests
    {
        [Fact]
        public void TheComServicesExportAPlotsImageAndExtractItWithoutLeavingTheExportBehind()
        {
            using (var connection = new ApiConnection())
            {
                var model = ModelUtil.create("model1");
                model.result().create("pg1", 2);
                model.result("pg1").feature().create("surf1", "Surface");
                var com = new ComServiceBuilder();
                var service = com.CreateRennetorModelService(model);
                var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
                try
                {
                    com.CreateExportGraphicsFeature(service, file, "pg1").Execute();
                    using (var image = Image.FromFile(file))
                        Assert.Equal(new Size(320, 240), image.Size);
                    Assert.Empty(model.result().export().tags());

                    using (var bitmap = com.CreateGraphicsExtractor(service, "pg1").GetGraphics())
                        Assert.Equal(new Size(320, 240), bitmap.Size);

                    // pg2 was never created, so the server refuses this export, and the check that
                    // follows shows the export node is removed on failure too.
                    Assert.Throws<CsServerException>(() => com.CreateExportGraphicsFeature(service, file + "2", "pg2").Execute());
                    Assert.Empty(model.result().export().tags());
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }
    }
}
