/*
 * Runs the example host's parameter command on the sample part and assembly. It checks what the
 * dialog lists, what a saved or copied file keeps, and what closing drops. Each test opens a
 * document first, because the commands act on the active one, and reads the kept list back by file
 * path.
 */
using System.IO;
using Inventor;
using Xunit;

namespace Tests.Inventor
{
    public class ParameterTests : InventorSession
    {
        [Fact]
        public void TheDialogListsTheParametersAndTheFileKeepsTheChosenOnes()
        {
            Open("Bracket.ipt");

            // The argument names the parameters to keep, but the printed list shows every
            // parameter with its unit and value, d1 included.
            string shown = Run("parameters:d0,holes");

            Assert.Contains("d0 [mm] 10 mm", shown);
            Assert.Contains("d1 [deg] 45 deg", shown);
            Assert.Contains("holes [ul] 4 ul", shown);
            Run("save:Kept.ipt");
            App.ActiveDocument.Close(true);
            Open("Kept.ipt");
            string warning = "";
            // After reopening, the kept parameters come back as flat name, unit, value triples;
            // holes is unitless, so its unit is empty.
            Assert.Equal(new[] { "d0", "mm", "10", "holes", "", "4" }, Service.getParameterInfo(null, ref warning));
        }

        [Fact]
        public void AnAssemblyListsItsComponentsParametersByLongName()
        {
            Open("Frame.iam");

            string shown = Run("parameters:");

            Assert.Contains("length [mm] 200 mm", shown);
            Assert.Contains("d1.Bracket.ipt [deg] 45 deg", shown);
        }

        [Fact]
        public void SaveAsCopyCopiesTheListToTheCopy()
        {
            Open("Bracket.ipt");
            Run("parameters:d1");

            App.ActiveDocument.SaveAs(File("Copy.ipt"), true);

            var handler = InventorHost.Program.Service(App) as Rennetor.CadInterface.BidirectionalHandler;
            // The copy gets the list and the source keeps it.
            Assert.Equal(new[] { "d1" }, handler.ParameterUi.ParameterHandler.RetrieveParameterList(File("Copy.ipt")));
            Assert.Equal(new[] { "d1" }, handler.ParameterUi.ParameterHandler.RetrieveParameterList(File("Bracket.ipt")));
        }

        [Fact]
        public void ClosingADocumentDropsItsList()
        {
            Open("Bracket.ipt");
            Run("parameters:d1");
            var handler = (Rennetor.CadInterface.BidirectionalHandler)InventorHost.Program.Service(App);

            App.ActiveDocument.Close(true);

            Assert.Empty(handler.ParameterUi.ParameterHandler.RetrieveParameterList(File("Bracket.ipt")));
        }
    }
}
