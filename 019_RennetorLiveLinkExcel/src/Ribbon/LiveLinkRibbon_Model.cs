/*
 * Two small contracts: one solves by tag with a study flag, and the other saves, optionally to a
 * given filename.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{

    #region Model Interfaces

    public interface ISolveModel
    {
        void Solve(string tag, bool isStudy);
    }

    public interface IModel
    {
        void Save();

        void Save(string filename);
    }
    #endregion
}
