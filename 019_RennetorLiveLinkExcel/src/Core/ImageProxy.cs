using System.Drawing;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// A model's thumbnail.
    /// </summary>
    public class ImageProxy : IImageProxy
    {
        public Bitmap Image { get; set; }
    }
}
