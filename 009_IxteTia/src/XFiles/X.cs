using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IxteTia.Bridge;
using IxteTia.Controls;
using Rennetor.Command;
using Rennetor.Logging;

namespace IxteTia.XFiles
{
    /// <summary>
    /// A played X file: the steps that scripts and handlers run on the desktop. Each step either
    /// sends the server the command the GUI would send (actions, selections, menu refreshes, model
    /// tree) and waits for its answer, or works on the desktop's windows on the GUI thread. The
    /// errors of a run are counted here. XRunner sets the main window, the player and the info
    /// before Run.
    /// </summary>
    public abstract class X : ITestErrorCounter
    {
        private const string MISSING_FILECHOOSERRESPONSE = "MISSINGFILECHOOSERRESPONSE";

        private static string fileChooserResponse;

        private int errorCount;

        /// <summary>
        /// The main window the steps act on; setActiveDesktop switches it.
        /// </summary>
        public MainWindow MainWindow { get; internal set; }

        public XPlayer Player { get; internal set; }

        public XInfo XInfo { get; internal set; }

        public XInfo getXInfo()
        {
            return XInfo;
        }

        /// <summary>
        /// Plays the steps; called by XRunner on the player's thread.
        /// </summary>
        public abstract void Run();

        public int GetErrorCount()
        {
            return errorCount;
        }

        /// <summary>
        /// Counts and logs an error of a step.
        /// </summary>
        internal void AddError(Exception e)
        {
            errorCount++;
            Logger.Log("X-file error " + errorCount + ": " + e.Message);
        }

        /// <summary>
        /// No step of the player sets an auto answer, so a question dialog in X modality always
        /// gets the missing answer, which BridgeDialog reports.
        /// </summary>
        public static string GetAutoAnswer()
        {
            return "MISSINGAUTOANSWER";
        }

        /// <summary>
        /// As GetAutoAnswer, for request dialogs.
        /// </summary>
        public static string GetRequestAutoAnswer()
        {
            return "MISSINGREQUESTAUTOANSWER";
        }

        /// <summary>
        /// The path set by setFileChooserResponse, used by the next file or directory dialog only.
        /// </summary>
        public static string GetFileChooserResponse()
        {
            string response = fileChooserResponse ?? MISSING_FILECHOOSERRESPONSE;
            fileChooserResponse = null;
            return response;
        }

        /// <summary>
        /// Answers the next file dialog with the path; the type ("open", "save") is the dialog's
        /// own, which the server's dialog already knows.
        /// </summary>
        public void setFileChooserResponse(string type, string path)
        {
            fileChooserResponse = path;
        }

        /// <summary>
        /// Sends the command from the GUI thread and waits for the server's answer.
        /// </summary>
        internal void RunAndWait(BridgeCommand command)
        {
            Player.Execute(() =>
            {
                MainWindow.CommandManager.RunAndWait(command);
            });
        }

        internal void RunAction(string tag, string viewTag, string context, string widgetTag, string menuContext)
        {
            Player.Execute(() =>
            {
                WidgetUtil.RunAction(MainWindow, tag, viewTag, context, widgetTag, menuContext, true, null, false, true, null, null, true);
            });
        }

        public void action(string tag)
        {
            RunAction(tag, null, null, null, null);
        }

        public void action(string tag, string context)
        {
            RunAction(tag, null, context, null, null);
        }

        public void action(string tag, string context, string menuTag)
        {
            RunAction(tag, null, context, null, menuTag);
        }

        public void windowAction(string windowTag, string tag)
        {
            RunAction(tag, windowTag, null, null, null);
        }

        public void refreshMenuInToolbar(string menuTag)
        {
            RunAndWait(new XRefreshToolbarMenuCommand(MainWindow, null, null, menuTag));
        }

        public void refreshMenuInLocalToolbar(string windowTag, string menuTag)
        {
            RunAndWait(new XRefreshToolbarMenuCommand(MainWindow, windowTag, null, menuTag));
        }

        /// <summary>
        /// The open dialog or view with the tag; a tag that names none throws.
        /// </summary>
        public XDialog dialog(string tag)
        {
            XDialog xDialog = new XDialog(this, tag);
            Player.Execute(() =>
            {
                if (xDialog.GetRoots().Count == 0)
                {
                    throw new ArgumentException("Failed to find dialog with tag '" + tag + "'.");
                }
            });
            XDialog.Current = xDialog;
            return xDialog;
        }

        public void select(int eDim, int[] entities, bool confirm)
        {
            RunAndWait(new XSelectCommand(MainWindow, eDim, entities, confirm, null));
        }

        public void select(string[] objects, bool confirm)
        {
            RunAndWait(new XSelectCommand(MainWindow, objects, confirm, null));
        }

        public void select(int eDim, string[][] objectEntities, bool confirm)
        {
            RunAndWait(new XSelectCommand(MainWindow, eDim, objectEntities, confirm, null));
        }

        public void confirm(int eDim, int[] entities)
        {
            RunAndWait(new XSelectCommand(MainWindow, eDim, entities, null));
        }

        public void confirm(string[] objects)
        {
            RunAndWait(new XSelectCommand(MainWindow, objects, null));
        }

        public void confirm(int eDim, string[][] objectEntities)
        {
            RunAndWait(new XSelectCommand(MainWindow, eDim, objectEntities, null));
        }

        public void hide(int eDim, int[] entities)
        {
            RunAndWait(new XShowHideCommand(MainWindow, eDim, entities, false));
        }

        public void hide(string[] objects)
        {
            RunAndWait(new XShowHideCommand(MainWindow, objects, false));
        }

        public void hide(int eDim, string[][] objectEntities)
        {
            RunAndWait(new XShowHideCommand(MainWindow, eDim, objectEntities, false));
        }

        public void show(int eDim, int[] entities)
        {
            RunAndWait(new XShowHideCommand(MainWindow, eDim, entities, true));
        }

        public void show(string[] objects)
        {
            RunAndWait(new XShowHideCommand(MainWindow, objects, true));
        }

        public void show(int eDim, string[][] objectEntities)
        {
            RunAndWait(new XShowHideCommand(MainWindow, eDim, objectEntities, true));
        }

        /// <summary>
        /// Selects the model tree nodes, as a selection in the model builder reports them.
        /// </summary>
        public void modelTree(string[] nodes)
        {
            RunAndWait(new SetContextCommand(MainWindow, nodes));
        }

        public void expandTree(string node)
        {
            RunAndWait(new SetExpandedCommand(MainWindow, node, true));
        }

        public void collapseTree(string node)
        {
            RunAndWait(new SetExpandedCommand(MainWindow, node, false));
        }

        /// <summary>
        /// Makes the main window with the X tag (or tag) the one the next steps act on.
        /// </summary>
        public void setActiveDesktop(string tag)
        {
            MainWindow found = null;
            Player.Execute(() =>
            {
                foreach (MainWindow window in App.DesktopApplication.WindowManager)
                {
                    if (tag == window.XTag || tag == window.Tag)
                    {
                        found = window;
                        break;
                    }
                }
            });
            if (found == null)
            {
                throw new ArgumentException("Failed to find desktop with tag '" + tag + "'.");
            }
            MainWindow = found;
        }

        /// <summary>
        /// Selects the ribbon tab with the name, as the recorded toolbar context change named it.
        /// </summary>
        public void setToolbarContext(string tag)
        {
            Player.Execute(() =>
            {
                RibbonTab tab = WidgetUtil.FindLogicalNode(MainWindow.MainView.GetOwner(), tag) as RibbonTab;
                if (tab == null)
                {
                    throw new ArgumentException("Failed to find toolbar context '" + tag + "'.");
                }
                tab.IsSelected = true;
            });
        }

        /// <summary>
        /// The comment is written to the log of the run.
        /// </summary>
        public void comment(string text, string type, string detail)
        {
            Logger.Log("X-file comment (" + type + (detail != null && detail.Length > 0 ? ", " + detail : "") + "): " + text);
        }

        /// <summary>
        /// Saves the desktop window as a documentation figure.
        /// </summary>
        public void docImage(string filename)
        {
            Player.Execute(() =>
            {
                SaveImage(MainWindow.MainView.GetOwner(), XInfo.getDocFigFilePath(filename));
            });
        }

        /// <summary>
        /// Saves the settings window as a documentation figure.
        /// </summary>
        public void docFeatureViewImage(string filename)
        {
            XDialog settings = dialog("settings");
            Player.Execute(() =>
            {
                SaveImage(settings.GetRoots().First(), XInfo.getDocFigFilePath(filename));
            });
        }

        /// <summary>
        /// Saves the main graphics as a documentation figure and, when asked, as the model's
        /// thumbnail; with onlyModelImage just the thumbnail. The image is the canvas as shown:
        /// size, graphicsOnly and zoomExtents are choices of the server's image export, which
        /// this client-side capture does not make.
        /// </summary>
        public void docMainAxisImage(string filename, string size, bool graphicsOnly, string modelThumbnail, bool insert, bool zoomExtents, bool onlyModelImage)
        {
            if (!onlyModelImage)
            {
                Player.Execute(() =>
                {
                    SaveImage(GetMainCanvas(), XInfo.getDocFigFilePath(filename));
                });
            }
            if (onlyModelImage || "true".Equals(modelThumbnail))
            {
                saveModelImage();
            }
        }

        /// <summary>
        /// Saves the main graphics as the model's thumbnail, beside the model's output files.
        /// </summary>
        public void saveModelImage()
        {
            Player.Execute(() =>
            {
                string path = XInfo.getMphOutputFilePath("thumbnails") + ".png";
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                SaveImage(GetMainCanvas(), path);
            });
        }

        /// <summary>
        /// The canvas of the main axis in the desktop's views.
        /// </summary>
        private FrameworkElement GetMainCanvas()
        {
            foreach (FrameworkElement panel in MainWindow.MainView.GetViewPanels())
            {
                foreach (CsCustom.Canvas3D canvas in WidgetUtil.GetAllVisualChildrenOfType<CsCustom.Canvas3D>(panel))
                {
                    if ("main".Equals(canvas.TargetAxis))
                    {
                        return canvas;
                    }
                }
            }
            throw new InvalidOperationException("Failed to find the main graphics.");
        }

        /// <summary>
        /// Writes the element as it is shown to a PNG file; on the GUI thread.
        /// </summary>
        internal static void SaveImage(FrameworkElement element, string filePath)
        {
            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)element.ActualWidth, (int)element.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (FileStream stream = File.Create(filePath))
            {
                encoder.Save(stream);
            }
        }
    }
}
