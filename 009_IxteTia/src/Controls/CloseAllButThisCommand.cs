using System.Collections.Generic;
using System.Linq;
using MineLia.Controls;

namespace IxteTia.Controls
{
    /// <summary>
    /// Closes every document in the current perspective's docking layout except one chosen document
    /// and the singleton views of the editor area that holds it.
    /// </summary>
    internal class CloseAllButThisCommand : System.Windows.Input.ICommand
    {
        public bool CanExecute(object parameter)
        {
            // We don't want to allow this command, if there is a modal child window.
            MainWindow mainWindow = App.DesktopApplication.WindowManager.GetTopMostWindow();
            if (mainWindow.IsBlocked())
            {
                return false;
            }
            ControlsImpl.MainWindowView mainView = mainWindow.MainView as ControlsImpl.MainWindowView;
            var docMan = mainView.PerspectiveHandler.CurrentPerspective.DockingManager;
            var allDocs = docMan.Layout.Descendents().OfType<Xceed.Wpf.AvalonDock.Layout.LayoutDocument>();
            // Only enabled when at least two documents exist, since with one there is nothing else
            // to close.
            return (allDocs.Count() > 1);
        }

        /// <summary>
        /// Forwarded to RequerySuggested so WPF re-evaluates CanExecute on its own when focus or
        /// input changes.
        /// </summary>
        public event System.EventHandler CanExecuteChanged
        {
            add
            {
                System.Windows.Input.CommandManager.RequerySuggested += value;
            }
            remove
            {
                System.Windows.Input.CommandManager.RequerySuggested -= value;
            }
        }

        public void Execute(object parameter)
        {
            // The context menu was run on a particular document - so if it does not match the
            // currently active document, save the id of that document, and add it to the list to not close.
            // However, we still need to remove the document if it was a temporary document.
            Xceed.Wpf.AvalonDock.Controls.LayoutDocumentItem parent = parameter as Xceed.Wpf.AvalonDock.Controls.LayoutDocumentItem;
            string documentThatShouldNotBeClosed = null;
            if (parent != null && parent.LayoutElement != null)
            {
                documentThatShouldNotBeClosed = parent.LayoutElement.ContentId;
            }

            MainWindow mainWindow = App.DesktopApplication.WindowManager.GetTopMostWindow();
            ControlsImpl.MainWindowView mainView = mainWindow.MainView as ControlsImpl.MainWindowView;
            var docMan = mainView.PerspectiveHandler.CurrentPerspective.DockingManager;
            var allDocs = docMan.Layout.Descendents().OfType<Xceed.Wpf.AvalonDock.Layout.LayoutDocument>();
            // A parameter that is not a document item, or has no layout element, falls back to the
            // last focused document.
            if (documentThatShouldNotBeClosed == null)
            { 
                // If the context menu was not launched from a document,
                // We select the document that was last focused document as documentThatShouldNotBeClosed.
                foreach (var doc in allDocs)
                {
                    if (doc.IsLastFocusedDocument)
                    {
                        documentThatShouldNotBeClosed = doc.ContentId;
                    }
                }
            }

            // With no document item and no last focused document there is nothing to keep, so
            // nothing is closed.
            if (documentThatShouldNotBeClosed == null)
            {
                // nothing to do
                return;
            }

            var type = mainView.PerspectiveHandler.CurrentPerspective.Type;
            PerspectiveDefinition currentDef = mainView.PerspectiveHandler.PerspectiveDefinition[type];

            // Resolve the document name for the temporary view
            string toKeep = null; 
            if (currentDef.NonTemporaryDocuments.Contains(documentThatShouldNotBeClosed))
            {
                toKeep = documentThatShouldNotBeClosed;
            }
            else
            {
                // A temporary document's id starts with its view tag; toKeep becomes that tag so
                // its container can be found. If several tags match, the last one found wins.
                foreach (string tempView in currentDef.TemporaryViews.Keys)
                {
                    if (documentThatShouldNotBeClosed.StartsWith(tempView))
                    {
                        toKeep = tempView;
                    }
                }
            }

            // Add the documentThatShouldNotBeClosed to the list of that should not be closed.
            ICollection<string> toAlwaysKeep = new List<string>();
            // The exact content id is kept, not toKeep, because the open document's id can be
            // longer than the tag.
            toAlwaysKeep.Add(documentThatShouldNotBeClosed);

            // If a temporary document has been resolved, also add singleton views
            PerspectiveData data = currentDef.Data;
            // toKeep can still be null here when the id matches neither list; then no singleton
            // views are added.
            PerspectiveObjectEditorArea area = data.GetContainerOfView(toKeep) as PerspectiveObjectEditorArea;
            if (area != null)
            {
                foreach (PerspectiveObjectView view in area.SingletonViews)
                {
                    toAlwaysKeep.Add(view.ViewTag);
                }
            }

            // Find all views that should be closed.
            string[] views = allDocs
                .Select((v) => v.ContentId)
                .Except(toAlwaysKeep)
                .ToArray();
            // All closes go through one command run instead of one per document.
            mainWindow.CommandManager.Run(new Bridge.OpenCloseViewCommand(mainWindow, views));
        }
    }
}
