/*
 * Produces a System.Drawing Bitmap through a single parameterless call.
 */
using System.Drawing;

namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IGraphicsExtractor {
        Bitmap GetGraphics();
    }
}
