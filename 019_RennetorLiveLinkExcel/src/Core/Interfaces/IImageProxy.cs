/*
 * Holds a Bitmap that can be read and replaced through one property.
 */
using System.Drawing;

namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IImageProxy {
        Bitmap Image { get; set; }
    }
}
