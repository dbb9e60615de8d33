/*
 * Backs the view picker. AddViews fills Views with the given 3D views first and then the level
 * views. OK is enabled only once a view is selected, and both OK and Cancel only call the handlers
 * the owner sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace RENNETOR.LiveLink.Revit.WPF.ViewModels
{
    /// <summary>The view picker of "New from View": 3D views first, then floor plans.</summary>
    public class SelectViewModel : ViewModelBase
    {
        private IViewInfo selectedView;

        public SelectViewModel()
        {
            // OK needs a selection; the SelectedView setter raises the change so the button
            // updates.
            OkCommand = new RelayCommand(() => OnOk?.Invoke(), () => SelectedView != null);
            CancelCommand = new RelayCommand(() => OnCancel?.Invoke());
        }

        public ObservableCollection<IViewInfo> Views { get; } = new ObservableCollection<IViewInfo>();

        public IViewInfo SelectedView
        {
            get { return selectedView; }
            set { selectedView = value; OnPropertyChanged(nameof(SelectedView)); OkCommand.RaiseCanExecuteChanged(); }
        }

        public Action OnOk { get; set; }

        public Action OnCancel { get; set; }

        public RelayCommand OkCommand { get; }

        public RelayCommand CancelCommand { get; }

        public string Title { get; private set; }

        public string OkText { get; private set; }

        public string CancelText { get; private set; }

        public void Localize(ILocalization localization)
        {
            Title = localization.LocalizeAndCapitalizeAll("Select_View");
            OkText = localization.Localize("OK");
            CancelText = localization.Localize("Cancel");
        }

        public void AddViews(List<Tuple<string, string>> threeDimensionalViews, List<Tuple<string, string>> levelViews)
        {
            // A null list counts as empty. Views are appended after any already present, because
            // Views is not cleared here.
            foreach (var view in threeDimensionalViews ?? new List<Tuple<string, string>>())
            {
                // Each tuple is read as Item1 for the UniqueId and Item2 for the name.
                Views.Add(new ViewForSynchronizationImplementer { UniqueId = view.Item1, Name = view.Item2 });
            }

            foreach (var view in levelViews ?? new List<Tuple<string, string>>())
            {
                Views.Add(new ViewForSynchronizationImplementer { UniqueId = view.Item1, Name = view.Item2 });
            }
        }
    }
}
