using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using IxteTia.Bridge;
using Rennetor.NData;

namespace IxteTia.FormEditor
{
    /// <summary>
    /// The data of a form editor's editing surface: its widgets, the selected ones, the margins and
    /// the grid (TableLayoutManager). Each step updates them and tells the server, as the form
    /// editor does after a change; the server's formproperty changes set them. The form editor's
    /// view (FormEditorView, built for a formview widget) is shown with it as its DataContext.
    /// </summary>
    public class FormEditorManager
    {
        private readonly MainWindow mainWindow;
        private readonly string viewID;

        public FormEditorManager(MainWindow mainWindow, string viewID)
        {
            this.mainWindow = mainWindow;
            this.viewID = viewID;
            Widgets = new List<FormEditorWidget>();
            SelectedWidgets = new List<FormEditorWidget>();
            TableLayoutManager = new TableLayoutManager(mainWindow, viewID);
        }

        public List<FormEditorWidget> Widgets { get; private set; }

        public List<FormEditorWidget> SelectedWidgets { get; private set; }

        public int HorizontalMargin { get; set; }

        public int VerticalMargin { get; set; }

        public TableLayoutManager TableLayoutManager { get; private set; }

        public void MoveWidget(string entityPath, int left, int top)
        {
            FormEditorWidget widget = GetWidget(entityPath);
            widget.XPos = left;
            widget.YPos = top;
            SendWidgetChange(widget, false, false, true);
        }

        public void MoveToCell(string entityPath, int row, int column)
        {
            FormEditorWidget widget = GetWidget(entityPath);
            Grid.SetRow(widget.Widget, row);
            Grid.SetColumn(widget.Widget, column);
            mainWindow.CommandManager.Run(new FormEditorGridSelectCommand(mainWindow, viewID, entityPath, row, column));
        }

        /// <summary>The selected widgets grow by delta (shrink when negative).</summary>
        public void ResizeHeight(int delta)
        {
            SelectedWidgets.ForEach(w => w.Height += delta);
            SendWidgetChange(SelectedWidgets.LastOrDefault(), false, true, true);
        }

        public void ResizeWidth(int delta)
        {
            SelectedWidgets.ForEach(w => w.Width += delta);
            SendWidgetChange(SelectedWidgets.LastOrDefault(), true, false, true);
        }

        public void SetGridTableHeight(int height)
        {
            TableLayoutManager.SetTableHeight(height);
        }

        public void SetGridTableWidth(int width)
        {
            TableLayoutManager.SetTableWidth(width);
        }

        public void SelectWidget(string entityPath, bool select, bool clearOthers)
        {
            FormEditorWidget widget = GetWidget(entityPath);
            if (clearOthers)
            {
                SelectedWidgets.Clear();
            }
            SelectedWidgets.Remove(widget);
            if (select)
            {
                SelectedWidgets.Add(widget);
            }
            SendWidgetChange(widget, false, false, false);
        }

        public void SelectWidgets(string[] entityPaths)
        {
            SelectedWidgets.Clear();
            SelectedWidgets.AddRange(entityPaths.Select(GetWidget));
            SendWidgetChange(SelectedWidgets.LastOrDefault(), false, false, false);
        }

        public void SetWidgetHeight(string entityPath, int height)
        {
            GetWidget(entityPath).Height = height;
            mainWindow.CommandManager.Run(new FormEditorGridSelectCommand(mainWindow, viewID, entityPath, height, FormEditorGridSelectCommand.Select.RECORD_WIDGET_HEIGHT));
        }

        public void SetWidgetWidth(string entityPath, int width)
        {
            GetWidget(entityPath).Width = width;
            mainWindow.CommandManager.Run(new FormEditorGridSelectCommand(mainWindow, viewID, entityPath, width, FormEditorGridSelectCommand.Select.RECORD_WIDGET_WIDTH));
        }

        /// <summary>
        /// The form editor as the server sets it (a formproperty change): its widgets' places and
        /// sizes, shown at once, and their selection (a widget not in the editor is skipped), its
        /// margins and its grid's selection; what is not sent stays.
        /// </summary>
        public void Apply(NFormProperty property)
        {
            HorizontalMargin = property.HorizontalMargin ?? HorizontalMargin;
            VerticalMargin = property.VerticalMargin ?? VerticalMargin;
            if (property.Selected != null)
            {
                SelectedWidgets.Clear();
            }
            for (int i = 0; property.EntityPaths != null && i < property.EntityPaths.Count; i++)
            {
                FormEditorWidget widget = Widgets.FirstOrDefault(w => w.EntityPath == property.EntityPaths[i]);
                if (widget == null)
                {
                    continue;
                }
                if (property.Xpos != null)
                {
                    widget.XPos = property.Xpos[i];
                    widget.YPos = property.Ypos[i];
                    widget.ZPos = property.Zpos[i];
                    widget.Width = property.Width[i];
                    widget.Height = property.Height[i];
                    FormEditorView.Place(widget);
                }
                if (property.Selected != null && property.Selected[i] == "on")
                {
                    SelectedWidgets.Add(widget);
                }
            }
            TableLayoutManager.Apply(property);
        }

        private FormEditorWidget GetWidget(string entityPath)
        {
            FormEditorWidget widget = Widgets.FirstOrDefault(w => w.EntityPath == entityPath);
            if (widget == null)
            {
                throw new ArgumentException("Failed to find form editor widget '" + entityPath + "'.");
            }
            return widget;
        }

        /// <summary>
        /// The widgets' places, sizes and selection to the server (the command puts the last clicked
        /// widget first when it is selected); a move or resize is undoable, a selection updates the
        /// model tree's.
        /// </summary>
        private void SendWidgetChange(FormEditorWidget lastClicked, bool resizedHorizontally, bool resizedVertically, bool addToUndo)
        {
            mainWindow.CommandManager.Run(new FormEditorWidgetChangeCommand(mainWindow, viewID, Widgets, SelectedWidgets, HorizontalMargin, VerticalMargin,
                lastClicked, resizedHorizontally, resizedVertically, addToUndo, !addToUndo));
        }
    }
}
