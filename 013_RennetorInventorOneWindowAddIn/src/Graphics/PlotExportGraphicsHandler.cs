/*
 * Declares an internal graphics class whose only member is a constructor taking the Inventor
 * application, selection, graphics and file handlers and an init callback; the constructor body is
 * empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Inventor;
using Rennetor.InventorOneWindowAddIn.Common;
using Rennetor.InventorOneWindowAddIn.FileHandling;
using Rennetor.LiveLink.Inventor.BidirectionalOneWindowShared.Logging;

namespace Rennetor.InventorOneWindowAddIn.Graphics
{
    internal class PlotExportGraphicsHandler
    {
        public PlotExportGraphicsHandler (Inventor.Application inApplication, SelectionHandler selectionHandler, GraphicsHandler graphicsHandler, FileHandler fileHandler, Action initGraphicsHandler)
        {
        }
    }
}
