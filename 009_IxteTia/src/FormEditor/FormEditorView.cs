using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IxteTia.Bridge;
using IxteTia.Controls;

namespace IxteTia.FormEditor
{
    /// <summary>
    /// The form editor's sketch canvas: the form's widgets, added by the widget builder at their
    /// places, become the editor's widgets (by their path tags). A click selects a widget (Ctrl
    /// toggles it), a drag moves it and a double click opens it; each tells the server, and
    /// records the step, as the editor does.
    /// </summary>
    internal class FormEditorView : FixedPanelCanvas
    {
        /// <summary>
        /// The canvas shows the form this far in (the sketch record sends its places less this).
        /// </summary>
        internal const int SketchBorder = 20;

        private readonly MainWindow mainWindow;
        private readonly FormEditorManager manager;
        private FormEditorWidget dragged;
        private Point dragStart;

        public FormEditorView(MainWindow mainWindow, FormEditorManager manager)
        {
            this.mainWindow = mainWindow;
            this.manager = manager;
        }

        /// <summary>
        /// Shows the widget at its place and size in the form.
        /// </summary>
        internal static void Place(FormEditorWidget widget)
        {
            SetLeft(widget.Widget, widget.XPos + SketchBorder);
            SetTop(widget.Widget, widget.YPos + SketchBorder);
            SetZIndex(widget.Widget, widget.ZPos);
            if (widget.Width > 0)
            {
                widget.Widget.Width = widget.Width;
            }
            if (widget.Height > 0)
            {
                widget.Widget.Height = widget.Height;
            }
        }

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
            manager.Widgets.RemoveAll(w => w.Widget == visualRemoved);
            manager.SelectedWidgets.RemoveAll(w => w.Widget == visualRemoved);
            FrameworkElement control = visualAdded as FrameworkElement;
            // A widget hidden in the editor stands in a wrapper (buttons, labels, tables... are
            // content controls themselves).
            FrameworkElement inner = control != null && "FormObjectInvisibleWrapper".Equals(control.Tag) ? ((ContentControl)control).Content as FrameworkElement : control;
            WidgetPath path = inner != null ? inner.Tag as WidgetPath : null;
            if (path == null)
            {
                return;
            }
            FormEditorWidget widget = new FormEditorWidget(control, path.PathTag) { XPos = (int)GetLeft(control), YPos = (int)GetTop(control), ZPos = GetZIndex(control) };
            Place(widget);
            control.SizeChanged += (s, e) =>
            {
                widget.Width = (int)e.NewSize.Width;
                widget.Height = (int)e.NewSize.Height;
            };
            control.PreviewMouseLeftButtonDown += (s, e) => Press(widget, e);
            manager.Widgets.Add(widget);
        }

        private void Press(FormEditorWidget widget, MouseButtonEventArgs e)
        {
            // The form's widgets are edited here, not used.
            e.Handled = true;
            ModifierKeys modifiers = Keyboard.Modifiers;
            if (e.ClickCount == 2)
            {
                mainWindow.CommandManager.Run(new FormEditorDoubleClickCommand(mainWindow, widget.EntityPath, (modifiers & ModifierKeys.Alt) != 0, (modifiers & ModifierKeys.Control) != 0));
                return;
            }
            bool toggle = (modifiers & ModifierKeys.Control) != 0;
            bool select = !toggle || !manager.SelectedWidgets.Contains(widget);
            manager.SelectWidget(widget.EntityPath, select, !toggle);
            mainWindow.CommandManager.Run(new FormEditorSketchRecordCommand(mainWindow, widget, select, !toggle, FormEditorSketchRecordCommand.Type.SELECT));
            if (select)
            {
                dragged = widget;
                dragStart = e.GetPosition(this);
                CaptureMouse();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragged != null)
            {
                Vector moved = e.GetPosition(this) - dragStart;
                SetLeft(dragged.Widget, dragged.XPos + SketchBorder + moved.X);
                SetTop(dragged.Widget, dragged.YPos + SketchBorder + moved.Y);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            FormEditorWidget widget = dragged;
            dragged = null;
            ReleaseMouseCapture();
            if (widget == null)
            {
                return;
            }
            int left = (int)GetLeft(widget.Widget) - SketchBorder;
            int top = (int)GetTop(widget.Widget) - SketchBorder;
            if (left != widget.XPos || top != widget.YPos)
            {
                manager.MoveWidget(widget.EntityPath, left, top);
                mainWindow.CommandManager.Run(new FormEditorSketchRecordCommand(mainWindow, new[] { new SelectedControl(widget, widget.Widget) }, FormEditorSketchRecordCommand.Type.MOVE));
            }
        }

        /// <summary>
        /// A drag cut short puts the widget back.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            if (dragged != null)
            {
                Place(dragged);
                dragged = null;
            }
        }
    }
}
