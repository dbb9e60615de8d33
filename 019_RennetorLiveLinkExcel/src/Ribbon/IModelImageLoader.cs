/*
 * LoadImage takes a filename, the model service and a row and column, and reports success as a
 * bool. The loaded result is exposed through Image.
 */
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public interface IModelImageLoader
    {
        bool LoadImage(string filename, IRennetorModelService rennetorModelService, int row, int column);

        IImageProxy Image { get; }
    }
}
