/*
 * Refreshes the model picture on the active sheet and builds a preview image for the loaded model.
 * LoadImage first deletes a shape named "ModelImage" if one exists. If the model service reports a
 * thumbnail file that exists, it copies that file into Image and, when the Thumbnail setting is
 * on, inserts it as a picture two rows below the given cell. Otherwise Image becomes a blank white
 * 240 by 200 bitmap. The Excel helper is created in the constructor and disposed after the first
 * LoadImage call.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Drawing;
  using System.IO;
  using Microsoft.Office.Core;
  using Microsoft.Office.Interop.Excel;
  using Core;
  using Core.Interfaces;

  [ExcludeFromCodeCoverage]
  public class ModelImageLoader : IModelImageLoader
  {
    private IExcelUtil _ExcelUtil;
    private readonly IExcelActive _Active;
    private readonly IRibbonServiceBuilder _Builder;
    private readonly IExcelAddinSettings _Settings;

    /// <summary>
    /// This proxy lives as long as the loader; callers read Image after LoadImage to get the
    /// picture it produced.
    /// </summary>
    public IImageProxy Image { get; private set; }

    public ModelImageLoader(
      IRibbonServiceBuilder ribbonServiceBuilder,
      IExcelAddinSettings settings)
    {
      if (ribbonServiceBuilder == null)
        throw new ArgumentNullException("ribbonServiceBuilder");

      if (settings == null)
        throw new ArgumentNullException("settings");

      _Builder = ribbonServiceBuilder;
      _Settings = settings;

      _ExcelUtil = _Builder.CreateExcelUtil();
      _Active = _Builder.CreateExcelActive();
      Image = new ImageProxy();
    }

    public bool LoadImage(string filename, IRennetorModelService rennetorModelService, int row, int column)
    {
      var result = false;
      try
      {
        // A blank filename is the only case that returns false, and it returns before the sheet is
        // touched.
        if (string.IsNullOrWhiteSpace(filename))
          return result;

        var ws = _Active.GetOrAddActiveSheet();
        var count = ws.Shapes.Count;
        var idx = -1;
        // Shapes is a 1-based COM collection, hence i + 1. If several shapes share the name, idx
        // ends on the last one and only that one is deleted.
        for (var i = 0; i < count; i++)
        {
          var shapename = ws.Shapes.Item(i + 1).Name;
          System.Diagnostics.Debug.WriteLine("shapename: " + shapename);
          if (shapename == "ModelImage")
            idx = i;
        }

        if (idx >= 0)
        {
          // Since we have an image from the previous model, delete it.
          System.Diagnostics.Debug.WriteLine("Deleting model image");
          ws.Shapes.Item(idx + 1).Delete();
        }

        var thumbnail = rennetorModelService.GetModelThumbnail();
        var isThumbnail = !string.IsNullOrWhiteSpace(thumbnail) && File.Exists(thumbnail);
        if (isThumbnail)
        {
          Bitmap bitmap;
          // A Bitmap loaded from a file keeps the file open until it is disposed, so FromHbitmap
          // makes a separate image that outlives the using block.
          using (bitmap = new Bitmap(thumbnail))
          {
            Image.Image = System.Drawing.Image.FromHbitmap(bitmap.GetHbitmap());
          }

          if (_Settings.Thumbnail)
          {
            // For example, a model cell in row 5 places the picture at row 7, under the
            // "Filename:" row that ModelLoader writes at row 6.
            row += 2; // Two rows under model cell.

            // The picture uses the same 240 and 200 as the blank bitmap below, so both cases give
            // a preview of the same size.
            var shape = _ExcelUtil.AddPicture(thumbnail,
              MsoTriState.msoFalse, MsoTriState.msoTrue,
              row, column, 240, 200);
            _ExcelUtil.SetThumbnailDefaults(shape);
          }
        }
        else
        {
          // Create empty image
          Image.Image = new Bitmap(240, 200);
          using (var g = Graphics.FromImage(Image.Image))
          {
            g.Clear(Color.White);
          }
        }

        result = true;
      } // try
      catch (Exception e)
      {
        System.Diagnostics.Debug.WriteLine(e.Message);
        result = true;
      }
      finally
      {
        if (_ExcelUtil != null)
        {
          _ExcelUtil.Dispose();
          _ExcelUtil = null;
        }
      }

      return result;
    }
  }
}
