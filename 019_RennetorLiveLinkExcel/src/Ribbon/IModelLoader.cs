using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Selects a model, including use of an input dialog box.
    /// </summary>
    public interface IModelLoader
    {
        /// <summary>
        /// Service for the model this loader connects to.
        /// </summary>
        IRennetorModelService RennetorModelService {  get; }

        /// <summary>
        /// Opens a specified .mph file and connects to it through the RENNETOR Server
        /// </summary>
        /// <param name="filename">
        /// The name of a RENNETOR file. If the string is empty, then this method ignores the name
        /// and looks for a filename in the current sheet.
        /// </param>
        /// <param name="modelCellFound">Allows an output parameter for testing</param>
        /// <returns>True if successful</returns>
        bool LoadModel(string filename, bool modelCellFound);

        /// <summary>
        /// Loads RENNETOR model from model registry database.
        /// </summary>
        /// <param name="model">The model to load</param>
        /// <returns>true if the model was loaded correctly, or false otherwise</returns>
        bool LoadModel(IRennetorModelService model);

        /// <summary>
        /// Row and Column give the sheet cell that LoadModel worked from.
        /// </summary>
        int Row { get; }

        int Column { get; }
    }
}
