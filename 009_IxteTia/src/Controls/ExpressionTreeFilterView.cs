using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Rennetor.NData;
using IxteTia.Bridge;

namespace IxteTia.Controls
{
    /// <summary>
    /// An expression tree under a search field: typing filters the tree to the matching
    /// expressions; Down moves into the tree, Enter adds the selected expression. The menu the
    /// tree shows can be fetched again from the server (RefreshMenu rebuilds the tree, UpdateMenu
    /// only relabels it).
    /// </summary>
    public class ExpressionTreeFilterView : UserControl
    {
        private readonly TextBox filterEdit = new TextBox();
        private NWidgetToWpf widgetFactory;
        private NMenu menu;

        public ExpressionTreeFilterView()
        {
            ExpressionTree = new ExpressionTree();
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(filterEdit, Dock.Top);
            filterEdit.Margin = new Thickness(2);
            panel.Children.Add(filterEdit);
            panel.Children.Add(ExpressionTree);
            Content = panel;
            filterEdit.TextChanged += (s, e) =>
            {
                if (menu != null)
                {
                    ExpressionTree.FilterExpressionTree(filterEdit.Text, false);
                }
            };
            filterEdit.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Down)
                {
                    ExpressionTree.SelectNextExpression();
                    e.Handled = true;
                }
                else if (e.Key == Key.Up)
                {
                    ExpressionTree.SelectPreviousExpression();
                    e.Handled = true;
                }
                else if (e.Key == Key.Return)
                {
                    ExpressionTree.AddSelectedExpression();
                    e.Handled = true;
                }
            };
        }

        public ExpressionTree ExpressionTree { get; private set; }

        public void SetWidgetFactory(NWidgetToWpf widgetFactory)
        {
            this.widgetFactory = widgetFactory;
            ExpressionTree.SetWidgetFactory(widgetFactory);
        }

        public void SetPopup(Popup popup)
        {
            ExpressionTree.SetPopup(popup);
        }

        /// <summary>
        /// Shows the menu's expressions, unfiltered.
        /// </summary>
        public void InitExpressionFilterView(NMenu menu)
        {
            this.menu = menu;
            filterEdit.Text = "";
            ExpressionTree.PopulateExpressionTree(menu);
        }

        public void SetEditFocus()
        {
            filterEdit.Focus();
            Keyboard.Focus(filterEdit);
        }

        private NMenu FetchMenu()
        {
            if (menu == null || widgetFactory == null)
            {
                return null;
            }
            MainWindow mainWindow = widgetFactory.GetMainWindow();
            CommandAnswer answer = mainWindow.CommandManager.RunAndWait(new GetContextMenuCommand(mainWindow, menu.Tag, menu.FullName, widgetFactory.viewTag));
            return answer == null ? null : answer.Menu;
        }

        /// <summary>
        /// Fetches the menu again and relabels the tree, keeping selection and expansion.
        /// </summary>
        public void UpdateMenu()
        {
            NMenu fetched = FetchMenu();
            if (fetched != null)
            {
                menu = fetched;
                ExpressionTree.UpdateExpressionTree(fetched);
            }
        }

        /// <summary>
        /// Fetches the menu again and rebuilds the tree with the current filter.
        /// </summary>
        public void RefreshMenu()
        {
            NMenu fetched = FetchMenu();
            if (fetched != null)
            {
                menu = fetched;
                ExpressionTree.PopulateExpressionTree(fetched);
                if (filterEdit.Text.Length > 0)
                {
                    ExpressionTree.FilterExpressionTree(filterEdit.Text, false);
                }
            }
        }
    }
}
