/*
 * Forwards each stage of a drag-and-drop gesture to the bridge as a DragDropCommand built from the
 * main window and a stage name. Start, drag over and operation-changed need an answer, so they go
 * through DragDropCommunicator.Get and read the reply. Finished and drop are plain notifications
 * sent through Set, with nothing read back. The drag-over and operation-changed replies carry two
 * strings that are parsed into the detail and feedback of the returned effect.
 */
using System;
using IxteTia.Bridge;
using Rennetor.NData;
using RallaVik;

namespace IxteTia.Controls.DragDrop
{
    // creates the drag drop command
    public class DragDropHandler
    {
        private MainWindow mainWindow;

        public DragDropHandler(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }

        public bool DragStart(string[] modelContext)
        {
            // On the CAD desktop a running blocking command vetoes the drag before anything is
            // sent, so the bridge is never asked in that case.
            if (SystemUtil.IsCadDesktop && mainWindow.CommandManager.IsRunningBlockingCommand)
                return false;
            // Unlike the other stages, the model context strings are passed straight to the
            // command instead of a stage name, and the reply's boolean decides whether the drag
            // may begin.
            return DragDropCommunicator.Get(new DragDropCommand(mainWindow, modelContext)).BooleanValue;
        }

        public void DragFinished()
        {
            DragDropCommunicator.Set(new DragDropCommand(mainWindow, "DragFinished"));
        }

        public DragDropEffect DragOver(IDroppable dropTarget, DragDropStatus status)
        {
            // Target tag, operation detail and mouse position are sent as strings, so the
            // receiving side parses them back from their ToString form.
            var communicatorCommand = DragDropCommunicator.Get(new DragDropCommand(mainWindow, "DragOver")
                .AddParameter("DropTargetTag", dropTarget.DropTargetTag)
                .AddParameter("OperationDetail", status.Detail.ToString())
                .AddParameter("MousePosition", status.MousePosition.ToString()));

            // The reply's first string must name a DragDropDetail member and the second a
            // DragDropFeedBack member. Enum.Parse throws on any other text, and a reply with fewer
            // than two strings fails on the index.
            return new DragDropEffect
            {
                Detail = (DragDropDetail)Enum.Parse(typeof(DragDropDetail), communicatorCommand.StringArray[0]),
                FeedBack = (DragDropFeedBack)Enum.Parse(typeof(DragDropFeedBack), communicatorCommand.StringArray[1])
            };
        }

        public DragDropEffect DragOperationChanged(IDroppable dropTarget, DragDropStatus status)
        {
            var communicatorCommand = DragDropCommunicator.Get(new DragDropCommand(mainWindow, "DragOperationChanged")
                .AddParameter("DropTargetTag", dropTarget.DropTargetTag)
                .AddParameter("OperationDetail", status.Detail.ToString())
                .AddParameter("MousePosition", status.MousePosition.ToString()));

            return new DragDropEffect
            {
                Detail = (DragDropDetail)Enum.Parse(typeof(DragDropDetail), communicatorCommand.StringArray[0]),
                FeedBack = (DragDropFeedBack)Enum.Parse(typeof(DragDropFeedBack), communicatorCommand.StringArray[1])
            };
        }

        public void Drop(IDroppable dropTarget, DragDropStatus status)
        {
            DragDropCommunicator.Set(new DragDropCommand(mainWindow, "Drop")
                .AddParameter("DropTargetTag", dropTarget.DropTargetTag)
                .AddParameter("OperationDetail", status.Detail.ToString())
                .AddParameter("MousePosition", status.MousePosition.ToString()));
        }

    }
}
