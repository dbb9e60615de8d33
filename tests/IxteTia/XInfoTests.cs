using System;
using System.IO;
using IxteTia.XFiles;
using RallaVik;
using Xunit;

namespace Tests.IxteTia
{
    /// <summary>
    /// An X file's place among the products and its reference model, as the X-file player files
    /// them (XInfo). Playing the file needs the X and its main window, which are WPF.
    /// </summary>
    public class XInfoTests
    {
        [Fact]
        public void AnXFileIsFiledUnderTheProductOfItsModelsFolderAndComparedWithTheTestModelOfItsName()
        {
            string root = SystemUtil.GetProperty("cs.root");
            string install = Path.Combine(Path.GetTempPath(), "rennetor-x-" + Guid.NewGuid().ToString("N"));
            string model = Path.Combine(install, "test", "applications", "mems", "heat", "busbar.mph");
            Directory.CreateDirectory(Path.Combine(install, "applications", "mems"));
            Directory.CreateDirectory(Path.GetDirectoryName(model));
            File.WriteAllText(model, "");
            SystemUtil.SetProperty("cs.root", install);
            try
            {
                var info = new XInfo(Path.Combine(install, "xfiles", "mems.models", "busbar.xml"));

                Assert.Equal("mems", info.ProductTag);
                Assert.Equal("models.mems", info.OutputSubdirectory);
                Assert.Equal("heat", info.CategoryDirectory);
                Assert.Equal(model, info.GetReferenceFilePath());
            }
            finally
            {
                if (root == null)
                    SystemUtil.ClearProperty("cs.root");
                else
                    SystemUtil.SetProperty("cs.root", root);
                Directory.Delete(install, true);
            }
        }
    }
}
