using System;
using RallaVik;

namespace IxteTia.XFiles
{
    /// <summary>
    /// Selects result plot nodes in the model tree and, when built with an X instance, saves each
    /// one as an image file.
    /// </summary>
    public class XPlotGroupSelectAllHandler : XNodeSelectHandler
    {
        private bool exportImages = false;
        private String outputFile;

        private X x;

        /**
         * Building a handler for selecting plots. This class does not require XContext argument, because it does not do any
         * action on the GUI. 
         * This class has essentially no business logic. Move the business logic of deciding which tags to select
         * and which actions to do on a selected node into the handler;
         * cf. the class 'XNodeSelectHandler'.
         */
        public XPlotGroupSelectAllHandler()
        {
            exportImages = false;
        }


        /**
         * Building a handler for selecting plots and exporting plot images. Because
         * the actions on the GUI require X, the handler holds the 
         * reference of the current instance. The current X instance always stays on the Client side.
         * 
         * 
         * param x The current X instance.
         * param outputImageFile The visitor creates an image file for each selected node based on this argument. 
        */
        public XPlotGroupSelectAllHandler(X x, String outputImageFile)
        {
            exportImages = true;
            outputFile = outputImageFile;
            this.x = x;
        }

        public override bool doSelect(string xFileTag)
        {
            // The tag prefix depends on the model storage, so both this method and selectChildren
            // must use the same prefix.
            return xFileTag.StartsWith(SystemUtil.IsDBModel() ? "/result/feature/" : "//@result/@feature/@features[key=");
        }


        public override void selectAction(string xFileTag)
        {
            if (exportImages)
            {
                // The node key is taken from between the first two single quotes; a tag without
                // two quotes makes Substring throw.
                int index0 = xFileTag.IndexOf('\'');
                int index1 = xFileTag.IndexOf('\'', index0 + 1);
                String tag = xFileTag.Substring(index0 + 1, index1 - index0 - 1);
                // For example, outputFile "out/plot" and key "pg1" give the file name
                // "out/plot_pg1".
                String filename = outputFile + "_" + tag;

                x.action("imagesnapshot");

                XDialog xdlg2 = x.dialog("imagesnapshow");

                xdlg2.setCombo("target", "file");

                // The file chooser response has to be set before the browse button opens the
                // chooser, or the file name is not filled in.
                x.setFileChooserResponse("save", filename);
                xdlg2.clickPushButton("pngfilename_browse");
                // The dialog is fetched again after the browse click.
                xdlg2 = x.dialog("imagesnapshow");

                xdlg2.setCheckBorderPanel("options", true);

                xdlg2.setCheck("lockratio", true);

                // With the ratio locked, only the width is set, and the height follows from it.
                xdlg2.setText("width", "400");
                xdlg2.clickPushButton("ok");

            }

        }
        public override bool selectChildren(string xFileTag)
        {
            // Children of a selected plot node are not visited, so only the top plot nodes get
            // exported.
            return xFileTag.StartsWith(SystemUtil.IsDBModel() ? "/result/feature/" : "//@result/@feature/@features[key=") == false;
        }
    }
}
