/*
 * Test automation hooks with a settable logger; opening, closing and saving documents return int
 * results, while exiting returns nothing.
 */
namespace RENNETOR.LiveLink.Revit.Interfaces.Test
{
    public interface ITestAutomation
    {
        ILogger Logger { get; set; }
        int OpenFile(string filename);
        int CloseDocument();
        int SaveAs(string fileName);
        void ExitRevit();
    }
}
