using System;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// Writes the image of a plot group to a file, through an image export of the model's
    /// results that lives only while it runs.
    /// </summary>
    public class ExportGraphicsFeature : ICommand
    {
        private const string ExportTag = "internal_image";
        private readonly IRennetorModelService _RennetorModelService;
        private readonly string _FileName;
        private readonly string _PlotGroupTag;

        public ExportGraphicsFeature(IRennetorModelService rennetorModelService, string fileName, string plotGroupTag)
        {
            if (rennetorModelService == null)
            {
                throw new ArgumentNullException("rennetorModelService");
            }
            _RennetorModelService = rennetorModelService;
            _FileName = fileName;
            _PlotGroupTag = plotGroupTag;
        }

        public void Execute()
        {
            var exports = _RennetorModelService.Model.result().export();
            var image = exports.create(ExportTag, _PlotGroupTag, "Image");
            try
            {
                image.set("filename", _FileName);
                image.run();
            }
            finally
            {
                _RennetorModelService.Model.result().export().remove(ExportTag);
            }
        }
    }
}
