/*
 * Question window bound to a QuestionDialogViewModel; clicking a button stores that button's
 * ActionItem as the chosen action and closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace IxteTia.Controls
{
    public partial class QuestionDialogView : Window {
        public QuestionDialogView(Window owner, QuestionDialogViewModel viewModel) {
            this.DataContext = viewModel;
            InitializeComponent();
            this.Owner = owner;
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            var button = sender as Button;
            var viewModel = this.DataContext as QuestionDialogViewModel;
            // Each button's DataContext is its ActionItem; closing without a click leaves Action
            // null.
            viewModel.Action = button.DataContext as QuestionDialogViewModel.ActionItem;
            Close(); 
        }
    }
}
