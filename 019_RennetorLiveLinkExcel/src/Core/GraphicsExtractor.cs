/*
 * Exports a plot group's image through ExportGraphicsFeature to a uniquely named PNG in the temp
 * folder, copies it into an in-memory Bitmap, then deletes the file.
 */
using System;
using System.Drawing;
using System.IO;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// The image of a plot group, exported to a temporary file and read back.
    /// </summary>
    public class GraphicsExtractor : IGraphicsExtractor
    {
        private readonly IRennetorModelService _RennetorModelService;
        private readonly string _PlotGroupTag;

        public GraphicsExtractor(IRennetorModelService rennetorModelService, string plotGroupTag)
        {
            if (rennetorModelService == null)
            {
                throw new ArgumentNullException("rennetorModelService");
            }
            _RennetorModelService = rennetorModelService;
            _PlotGroupTag = plotGroupTag;
        }

        /// <summary>
        /// The plot's image, or null when the export wrote none.
        /// </summary>
        public Bitmap GetGraphics()
        {
            // The "N" format gives 32 hex digits without dashes, so each call gets its own file
            // name.
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            try
            {
                new ExportGraphicsFeature(_RennetorModelService, fileName, _PlotGroupTag).Execute();
                if (!File.Exists(fileName))
                {
                    return null;
                }
                // Image.FromFile keeps the file locked while the image lives, so the pixels are
                // copied into a new Bitmap and the original is disposed, letting the delete below
                // succeed.
                using (var image = Image.FromFile(fileName))
                {
                    return new Bitmap(image);
                }
            }
            finally
            {
                // Runs on every path, including the null return and a failing export; File.Delete
                // does nothing when the file was never written.
                File.Delete(fileName);
            }
        }
    }
}
