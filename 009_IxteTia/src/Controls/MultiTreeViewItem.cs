/*
 * A WPF tree item that hands selection, focus, keyboard navigation and clicks to its enclosing
 * MultiTreeView, and joins drag and drop through IDraggable and IDroppable. It finds that view by
 * walking up item containers. Child containers it creates are again MultiTreeViewItems sharing the
 * same DragDropHandler. Drag and drop behaviors are attached only at initialization, and only when
 * the view allows it. Focus changes and mouse presses wrap the base calls in the view's
 * scroll-status calls, so the view can keep its scroll state when WPF scrolls an item into view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MineLia.Util;
using RallaVik;
using IxteTia.Controls.DragDrop;

namespace IxteTia.Controls
{
	public class MultiTreeViewItem : TreeViewItem, IDraggable, IDroppable
	{
		#region dependency properties

		/// <summary>
		/// Defaults to false; OnGotFocus sets it to true and OnLostFocus sets it back to false.
		/// </summary>
		public static readonly DependencyProperty FocusHighlightProperty = DependencyProperty.Register("FocusHighlight", typeof(bool), typeof(MultiTreeViewItem), new FrameworkPropertyMetadata(false));

		public bool FocusHighlight
		{
			get
			{
				return (bool)GetValue(FocusHighlightProperty);
			}
			set
			{
				SetValue(FocusHighlightProperty, value);
			}
		}
	
		#endregion //dependency properties

		#region private fields

		/// <summary>
		/// Both behaviors stay null unless the parent view allowed drag and drop at initialization;
		/// a null dragBehavior makes the mouse handlers mark their events handled.
		/// </summary>
		private DragBehavior dragBehavior;
		private DropBehavior dropBehavior;
		/// <summary>
		/// Passed on to every child container this item creates, so the whole subtree reports to
		/// one handler.
		/// </summary>
		private DragDropHandler dragDropHandler;
		/// <summary>
		/// Set on a left press and cleared on release or mouse leave, so a release counts as a
		/// click only if the press also happened on this item.
		/// </summary>
		private bool isLeftButtonDown;
		/// <summary>
		/// Kept from initialization so OnLostFocus can still reach the view once this item is
		/// unloaded and the container walk in ParentView no longer finds it.
		/// </summary>
		public MultiTreeView EstablishedParentView;

		#endregion //private fields

		#region feedback and highlight

		private DragSourceHighlightAdorner dragSourceHighlightAdorner;
		private DragOverFeedbackAdorner feedbackAdorner;

		#endregion // feedback and highlight

		#region construction and initialization

		/// <summary>
		/// The assigned context menu is collapsed, so right-clicking this item opens no menu of its
		/// own.
		/// </summary>
		public MultiTreeViewItem(DragDropHandler dragDropHandler)
		{
			this.dragDropHandler = dragDropHandler;
			ContextMenu = new ContextMenu();
			ContextMenu.Visibility = Visibility.Collapsed;
			Initialized += MultiTreeViewItem_Initialized;
			RequestBringIntoView += this.MultiTreeViewItem_RequestBringIntoView;

		}

		/// <summary>
		/// Lets the view record its scroll state before WPF scrolls this item into view.
		/// </summary>
		void MultiTreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            if(ParentView != null)
            {
                ParentView.StoreScrollStatus(true, false);
            }
        }

		/// <summary>
		/// ParentView must already resolve when Initialized fires; if it does not, the item gets no
		/// drag or drop behavior and EstablishedParentView stays null.
		/// </summary>
		protected void MultiTreeViewItem_Initialized(object sender, EventArgs e)
		{
			if (ParentView != null)
			{
				if (ParentView.AllowDragDrop)
				{
					dragBehavior = new DragBehavior(this);
					dropBehavior = new DropBehavior(this);
				}
				EstablishedParentView = ParentView;
			}
		}

		#endregion // construction and initialization

		#region extra visual tree navigation

		public MultiTreeViewItem ParentItem
		{
			get
			{
				// Null for top-level items, whose container is the MultiTreeView rather than
				// another item.
				return ItemsControlFromItemContainer(this) as MultiTreeViewItem;
			}
		}

		public MultiTreeView ParentView
		{
			get
			{
				// Climbs through nested item containers until a MultiTreeView is reached, or
				// returns null when the item is not attached to one.
				DependencyObject target = ItemsControlFromItemContainer(this);
				while (target != null && !(target is MultiTreeView))
				{
					target = ItemsControlFromItemContainer(target);
				}
				return target as MultiTreeView; 
			}
		}

		public int Position
		{
			get
			{
				// Index of this item among its siblings; assumes the item sits inside an
				// ItemsControl.
				return ItemsControlFromItemContainer(this).ItemContainerGenerator.IndexFromContainer(this);
			}
		}

		public int Depth
		{
			get
			{
				// Counts item ancestors only, so a top-level item has depth 0 and its children
				// have depth 1.
				int depth = 0;
				MultiTreeViewItem container = ParentItem;
				while (container != null)
				{
					depth++;
					container = container.ParentItem;
				}
				return depth;
			}
		}

		public int[] SortKey
		{
			get
			{
				// if the data model provides a sort key, have precedence
				TreeViewItemModel treeViewItemModel = DataContext as TreeViewItemModel;
				if (treeViewItemModel != null)
				{
					return treeViewItemModel.SortKey;
				}
				// ...else build a sort key 
				int depth = Depth;
				// Filled from the end toward the start: for an item at index 3 under a parent at
				// index 1 under a top-level item at index 0, the key is [0, 1, 3]. If a container
				// is missing partway up, the remaining leading entries stay 0.
				int[] result = new int[depth + 1];
				ItemsControl target = this;
				for (int i = depth; i >= 0; i--)
				{
					ItemsControl parent = ItemsControlFromItemContainer(target);
					if (parent == null)
					{
						// Current item is very high up the tree: for safety, leave the current items unchanged even if they are too high or too low
						break;
					}
					result[i] = parent.ItemContainerGenerator.IndexFromContainer(target);
					target = parent;
				}
				return result;
			}
		}


		#endregion // extra visual tree navigation

		#region overrides

		/// <summary>
		/// Child containers are built with the same handler, so drag and drop works at every depth.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride()
		{
			return new MultiTreeViewItem(dragDropHandler);
		}

		/// <summary>
		/// Items that are already MultiTreeViewItems are used as their own containers instead of
		/// being wrapped.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is MultiTreeViewItem;
		}

		/// <summary>
		/// Both selecting and unselecting report to the view with the same call, so the view sees
		/// every change.
		/// </summary>
		protected override void OnUnselected(RoutedEventArgs e)
		{
			base.OnUnselected(e);
			MultiTreeView treeView = ParentView;
			if (treeView != null)
			{
				treeView.HandleSelectionChange(this);
			}
		}

		protected override void OnSelected(RoutedEventArgs e)
		{
			base.OnSelected(e);
			MultiTreeView treeView = ParentView;
			if (treeView != null)
			{
				treeView.HandleSelectionChange(this);
			}

		}

		/// <summary>
		/// Scroll state is stored first, the view learns of focus after the base call has done any
		/// scrolling, and the highlight is set last.
		/// </summary>
		protected override void OnGotFocus(RoutedEventArgs e)
		{
			MultiTreeView treeView = ParentView;
			// Order of calls are important
			if (treeView != null)
			{
				treeView.StoreScrollStatus(true, true);
			}
			base.OnGotFocus(e);
			// this may scroll item into view so StoreScrollStatus() should be called before
			if (treeView != null)
			{
				treeView.HandleGotFocus(this);
			}

			FocusHighlight = true;


			
		}

		protected override void OnLostFocus(RoutedEventArgs e)
		{
			// When this item is no longer loaded but its view still is, focus goes back to the
			// view's inFocus item. This is queued at Input priority so it runs after the current
			// focus change has finished.
			if (!IsLoaded && EstablishedParentView != null && EstablishedParentView.IsLoaded && EstablishedParentView.inFocus != null)
			{
				Dispatcher.BeginInvoke(new Action(() => { EstablishedParentView.inFocus.SetFocus(); }), System.Windows.Threading.DispatcherPriority.Input);
			}

			base.OnLostFocus(e);

			FocusHighlight = false;
		}

		/// <summary>
		/// The view's NoScrollStatusSave flag stays on while Focus runs OnGotFocus, and the finally
		/// block clears it again even if Focus throws.
		/// </summary>
		public void SetFocus()
		{
			NoScrollStatusSave(true);
			try
			{
				Focus();
			}
			finally
			{
				NoScrollStatusSave(false);
			}
		}

		/// <summary>
		/// Does nothing when the item is not inside a MultiTreeView.
		/// </summary>
		private void NoScrollStatusSave(bool noScrollStatusSave)
		{
			MultiTreeView treeView = ParentView;
			if (treeView != null)
			{
				treeView.NoScrollStatusSave = noScrollStatusSave;
			}
		}

		/// <summary>
		/// The preview event tunnels through every ancestor item, so only the innermost item under
		/// the pointer acts. It selects itself when not already selected, and a right click on a
		/// selected item keeps a multi-selection intact.
		/// </summary>
		protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
		{
			MultiTreeViewItem item = ControlsUtil.VisualUpwardSearch<MultiTreeViewItem>(e.OriginalSource as DependencyObject) as MultiTreeViewItem;
			if (item == this && !IsSelected)
			{
				MultiTreeView parent = ParentView;
				if (parent != null)
				{
					parent.HandleSelectionSet(this, false);
				}
			}

		}

		
		/// <summary>
		/// Clearing the press flag means a button release after leaving and re-entering the item is
		/// not taken as a click.
		/// </summary>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			if (dragBehavior == null)
			{
				e.Handled = true;
			}
			isLeftButtonDown = false;
		}

		/// <summary>
		/// Marking a press outside the header panel as handled before the base call keeps
		/// TreeViewItem from focusing or selecting on it.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // a click outside the item's content panel is handled here
            FrameworkElement logicalTreeItem = GetTreeViewItemContentPanel() as FrameworkElement;
            if (logicalTreeItem != null)
            {
                Point posInItem = e.GetPosition(logicalTreeItem);
                Size sizeOfItem = logicalTreeItem.RenderSize;
                // The point is relative to the panel, so anything outside 0..Width or 0..Height
                // lies beside the header, such as the expander area.
                if (posInItem.X < 0 || posInItem.X > sizeOfItem.Width || posInItem.Y < 0 || posInItem.Y > sizeOfItem.Height)
                {
                    e.Handled = true;
                }
            }

			NoScrollStatusSave(true);
			try
			{
                    
            base.OnMouseLeftButtonDown(e);
			}
			finally
			{
				NoScrollStatusSave(false);
			}

			// With drag enabled, Handled is reset whatever the bounds check or base call set, so
			// other handlers still see the press.
			if (dragBehavior != null)
			{
				e.Handled = false;
			}

            isLeftButtonDown = true;

            // A double click is reported to the view after the press flag is set.
            if (e.ClickCount == 2 && ParentView != null)
            {
                ParentView.HandleDoubleClick(this);
            }

			// On the CAD desktop selection changes on the press; elsewhere it changes on the
			// matching release in OnMouseLeftButtonUp.
			if (SystemUtil.IsCadDesktop)
			{
				setSelectionOnMouseClick();
			}

		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			if (dragBehavior == null)
			{
				e.Handled = true;
			}
			// only handle a button release that follows a button press on this item
			if (!isLeftButtonDown)
			{
				return;
			}
			isLeftButtonDown = false;

			if(!SystemUtil.IsCadDesktop)
			  setSelectionOnMouseClick();
		}

		/// <summary>
		/// Ctrl is checked before Shift, so Ctrl+Shift toggles; without either key the selection is
		/// replaced by this item.
		/// </summary>
		private void setSelectionOnMouseClick()
		{
			MultiTreeView treeView = ParentView;
			if (treeView != null)
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    treeView.HandleToggleSelection(this, false);
                }
                else
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    treeView.HandleSelectionExtend(this, false);
                }
                else
                {
                treeView.HandleSelectionSet(this, false);
                }
   				
            }
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			MultiTreeView treeView = ParentView;
			// Left collapses an expanded item that has children; otherwise it moves selection to
			// the parent item, and a top-level item has none, so nothing happens.
			if (e.Key == Key.Left)
			{
				e.Handled = true;
				if (IsExpanded && Items.Count > 0)
				{
					IsExpanded = false;
				}
				else
				{
					MultiTreeViewItem itemToSelect = ParentItem;
					if (itemToSelect != null && treeView != null)
					{
						treeView.HandleSelectionSet(itemToSelect, true);
					}
				}
			}
			else if (e.Key == Key.Right)
			{
				e.Handled = true;
				// Right expands a collapsed item that has children, or selects the first child of
				// an already expanded one; a childless item ignores it.
				if (!IsExpanded)
				{
					if (Items.Count > 0)
					{
						IsExpanded = true;
					}
				}
				else if (Items.Count > 0 && treeView != null)
				{
					MultiTreeViewItem itemToSelect = ItemContainerGenerator.ContainerFromIndex(0) as MultiTreeViewItem;
					if (itemToSelect != null)
					{
						treeView.HandleSelectionSet(itemToSelect, true);
					}
				}
			}
			else if (e.Key == Key.Up)
			{
				e.Handled = true;
				// At position 0 Up goes to the parent item. Otherwise it goes to the bottom-most
				// visible descendant of the previous sibling, the row just above on screen.
				int position = Position;
				MultiTreeViewItem itemToSelect;
				if (position == 0)
				{
					itemToSelect = ParentItem;
				}
				else
				{
					itemToSelect = (ItemsControlFromItemContainer(this).ItemContainerGenerator.ContainerFromIndex(position - 1) as MultiTreeViewItem);
					itemToSelect = FindDeepestVisibleChild(itemToSelect);
				}
				if (itemToSelect != null && treeView != null)
				{
					if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
					{
						treeView.HandleSelectionExtend(itemToSelect, true);
					}
					else
					{
						treeView.HandleSelectionSet(itemToSelect, true);
					}
				}
			}
			else if (e.Key == Key.Down)
			{
				e.Handled = true;
				// No wrapping, so Down on the last visible row selects nothing.
				MultiTreeViewItem itemToSelect = FindNextItem(this, false);
				if (itemToSelect != null && treeView != null)
				{
					if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
					{
						treeView.HandleSelectionExtend(itemToSelect, true);
					}
					else
					{
						treeView.HandleSelectionSet(itemToSelect, true);
					}
				}
			}
			else if (e.Key == Key.Return)
			{
				e.Handled = true;
				// The container at this item's own Position is this item, so Return confirms the
				// item that has focus.
				MultiTreeViewItem item = ItemsControlFromItemContainer(this).ItemContainerGenerator.ContainerFromIndex(Position) as MultiTreeViewItem;
				treeView.HandleSelectionConfirmed(item);
			}

		}

		protected override void OnTextInput(TextCompositionEventArgs e)
		{
			MultiTreeView treeView = ParentView;
			// The view groups typed text by event timestamp; the joined strings form the pattern
			// searched for.
			string[] navigationStrings = treeView.GetNavigationStrings(e.Text, e.Timestamp);
			if (navigationStrings.Length > 0)
			{
				string navigateTo = string.Concat(navigationStrings);
				if (navigateTo != null && navigateTo.Length > 0)
				{
					TreeViewItemModel treeViewModel = DataContext as TreeViewItemModel;
					if (treeViewModel != null)
					{
						// The search runs on the data model, and EnsureVisualCreated supplies a
						// container for the match so it can be selected even if it was not yet
						// realized.
						treeViewModel = treeViewModel.FindNextItemMatchingPattern(navigateTo);
						MultiTreeViewItem itemToSelect = treeView.EnsureVisualCreated(treeViewModel) as MultiTreeViewItem;
						if (itemToSelect != null)
						{
							treeView.HandleSelectionSet(itemToSelect, true);
						}
					}
					e.Handled = true;
				}
			}

		}

		#endregion // overrides

		#region interspersed utilities

		/// <summary>
		/// Returns the item following the given one in the visible tree order, or null if there is none.
		/// If wrap is set and no following item exists, the first item of the tree view is returned.
		/// </summary>
		public static MultiTreeViewItem FindNextItem(MultiTreeViewItem item, bool wrap)
		{
			MultiTreeViewItem result = null;
			// For an expanded item with children, the next item is its first child. Otherwise it
			// is the next sibling, or, for a last sibling, the next sibling of the nearest
			// ancestor that has one.
			if (item.IsExpanded && item.Items.Count > 0)
			{
				result = item.ItemContainerGenerator.ContainerFromIndex(0) as MultiTreeViewItem;
			}
			else
			{
				ItemsControl parent = ItemsControlFromItemContainer(item);
				int index = item.Position;
				if (index < parent.Items.Count - 1)
				{
					result = parent.ItemContainerGenerator.ContainerFromIndex(index + 1) as MultiTreeViewItem;
				}
				else
				{
					result = FindNextSiblingOfParent(item);
					if (wrap && result == null)
					{
						// Wrapping restarts at the tree view's first top-level item.
						result = item.ParentView.ItemContainerGenerator.ContainerFromIndex(0) as MultiTreeViewItem;
					}
				}
			}
			return result;
		}
			
		public static MultiTreeViewItem FindDeepestVisibleChild(MultiTreeViewItem item)
		{
			// Descends through last children while they are expanded: if sibling B is expanded and
			// its last child C is collapsed, the result is C. It stops early at a container not
			// yet generated.
			if (item == null || !item.IsExpanded || item.Items.Count == 0)
			{
				return item;
			}
			MultiTreeViewItem lastChild = item.ItemContainerGenerator.ContainerFromIndex(item.Items.Count - 1) as MultiTreeViewItem;
			if (lastChild == null)
			{
				return item;
			}
			return FindDeepestVisibleChild(lastChild);
		}

		public static MultiTreeViewItem FindRoot(MultiTreeViewItem item)
		{
			// Returns the top-level ancestor, the item itself when it is top-level, and null for
			// null.
			while (item != null && item.ParentItem != null)
			{
				item = item.ParentItem;
			}
			return item;
		}

		private static MultiTreeViewItem FindNextSiblingOfParent(ItemsControl item)
		{
			// Climbs one level per call. When the parent is a top-level item, its container is the
			// tree view, which has no container of its own, so the result is null.
			ItemsControl parent = ItemsControlFromItemContainer(item);
			if (parent == null)
			{
				return null;
			}
			ItemsControl grandParent = ItemsControlFromItemContainer(parent);
			if (grandParent == null)
			{
				return null;
			}
			int index = grandParent.ItemContainerGenerator.IndexFromContainer(parent);
			// If the parent is the last of its siblings, the search repeats one level higher.
			if (index < grandParent.Items.Count - 1)
			{
				return grandParent.ItemContainerGenerator.ContainerFromIndex(index + 1) as MultiTreeViewItem;
			}
			else
			{
				return FindNextSiblingOfParent(parent);
			}
		}

		private UIElement GetTreeViewItemContentPanel()
		{
			// Returns the header presenter's single child only when that child is a StackPanel;
			// any other template layout gives null, and callers fall back to the item itself.
			ContentPresenter header = this.Template.FindName("PART_Header", this) as ContentPresenter;
			if (header != null && VisualTreeHelper.GetChildrenCount(header) == 1)
			{
				return VisualTreeHelper.GetChild(header, 0) as StackPanel;
			}
			return null;
		}

		/// <summary>
		/// Finds the siblings of the given item that lie between the first and the last selected sibling.
		/// </summary>
		/// <param name="item">A Multitreeview item as an anchor to find the siblings</param>
		private static List<MultiTreeViewItem> FindAllVisibleSiblingsBetweenFirstAndLastSelection(MultiTreeViewItem item)
		{
			List<MultiTreeViewItem> result = new List<MultiTreeViewItem>();
			if (item == null)
			{
				return result;
			}
			// Without a containing ItemsControl, the result holds just the item, and only if it is
			// selected.
			ItemsControl control = ItemsControlFromItemContainer(item);
			if (control == null)
			{
				if (item.IsSelected)
					result.Add(item);

				return result;
			}
			int firstSelected = -1; int lastselected = -1;
			// Finds the first and last selected sibling indexes; selections at 1 and 4 produce
			// items 1, 2, 3 and 4, including the unselected ones in between.
			for (int i = 0; i < control.Items.Count; i++)
			{
				MultiTreeViewItem item1 = control.ItemContainerGenerator.ContainerFromIndex(i) as MultiTreeViewItem;
				if (item1 != null && item1.IsSelected)
				{
					if (firstSelected == -1)
					{
						firstSelected = i;
						lastselected = i;
					}
					else
						lastselected = i;
				}
			}
			if (firstSelected == -1) //not found any selected
				return result;

			for (int i = firstSelected; i <= lastselected; i++)
			{
				MultiTreeViewItem item1 = control.ItemContainerGenerator.ContainerFromIndex(i) as MultiTreeViewItem;
				// Containers not yet generated are skipped, so the list can hold fewer items than
				// the index range.
				if (item1 != null)
					result.Add(item1);

			}
			return result;
		}

		private DragSourceHighlightAdorner CreateHighlightAdorner(Point dragPoint)
		{
			// Two parallel lists: a header presenter and, at the same index, whether its item is
			// selected.
			List<ContentPresenter> displayElements = new List<ContentPresenter>();
			List<bool> kind = new List<bool>();
			if (ParentView != null && ParentView.SelectedItems.Count >= 1)
			{
				List<MultiTreeViewItem> treeViewItems = new List<MultiTreeViewItem>();
				treeViewItems.AddRange(FindAllVisibleSiblingsBetweenFirstAndLastSelection(this));
				foreach (MultiTreeViewItem treeViewItem in treeViewItems)
				{
					// Leading items are skipped until the first selected header is added; after
					// that every item in the range is included.
					if (displayElements.Count > 0 || treeViewItem.IsSelected)
					{
						ContentPresenter header = treeViewItem.Template.FindName("PART_Header", treeViewItem) as ContentPresenter;
						if (header != null)
						{
							displayElements.Add(header);
							kind.Add(treeViewItem.IsSelected);
						}
					}
				}
			}
			return new DragSourceHighlightAdorner(((IDraggable)this).VisualSource, dragPoint, displayElements.ToArray(), kind.ToArray());
		}

		#endregion // interspersed utilities

		#region IDraggable Members

		Type IDraggable.DragSourceType
		{
			get { return typeof(MultiTreeViewItem); }
		}

		UIElement IDraggable.VisualSource
		{
			get
			{
				UIElement treeViewItemContentPanel = GetTreeViewItemContentPanel();
				if (treeViewItemContentPanel == null)
				{
					treeViewItemContentPanel = this;
				}
				return treeViewItemContentPanel;
			}
		}

		bool IDraggable.DragStart(Point dragPoint)
		{
			// An unselected item is selected first, so the drag carries it; this happens even if
			// the drag is then refused.
			MultiTreeView treeView = ParentView;
			if (!IsSelected && treeView != null)
			{
				// select the dragged item if it is not selected yet
				treeView.HandleSelectionSet(this, false);
			}
			Window parentWindow = WidgetUtil.GetParentWindow(this);
			// No drag starts while the owning window is inactive.
			if (parentWindow != null && !parentWindow.IsActive)
			{
				return false;
			}

			String[] objectIds = null;
			// The selected object ids come from the view model when there is one; otherwise the
			// handler receives null.
			AbstractMultiTreeViewModel viewModel = (treeView != null) ? treeView.DataContext as AbstractMultiTreeViewModel : null;
			if(viewModel != null)
			{
				objectIds = viewModel.GetSelectionObjects();
			}

			bool result = dragDropHandler.DragStart(objectIds);

			// The highlight adorner is created once per drag, and only if the handler accepted it.
			if (result && this.dragSourceHighlightAdorner == null)
			{
				this.dragSourceHighlightAdorner = CreateHighlightAdorner(dragPoint);
			}
			if (treeView != null)
			{
				// The view's IsDragging mirrors the handler's answer; CreateFeedback and
				// UpdateFeedback check this flag.
				treeView.IsDragging = result;
			}
			return result;
		}

		void IDraggable.UpdatePosition(bool visible, Point mousePoint)
		{
			if (this.dragSourceHighlightAdorner != null)
			{
				this.dragSourceHighlightAdorner.UpdatePosition(visible, mousePoint);
			}
		}

		void IDraggable.DragFinished()
		{
			// Drop feedback is cleared on every item in the view, not only this one, then the drag
			// highlight is removed, and the handler is told last.
			MultiTreeView treeView = ParentView;
			if ( treeView != null )
			{
				treeView.IsDragging = false;
				foreach ( MultiTreeViewItem item in WidgetUtil.GetAllVisualChildrenOfType<MultiTreeViewItem>(treeView) )
				{
					((IDroppable)item).RemoveFeedback();
				}
			}
			if (dragSourceHighlightAdorner != null)
			{
				dragSourceHighlightAdorner.Remove();
				dragSourceHighlightAdorner = null;
			}
			dragDropHandler.DragFinished();
		}

		#endregion

		#region IDroppable Members

		Type IDroppable.AllowedDragSourceType
		{
			get { return typeof(MultiTreeViewItem); }
		}

		object IDroppable.DropTargetData
		{
			get { return this; }
		}

		string IDroppable.DropTargetTag
		{
			get
			{
				TreeViewItemModel viewModel = this.DataContext as TreeViewItemModel;
				// DataTag takes precedence and Tag is the fallback; the item assumes its
				// DataContext is a TreeViewItemModel.
				if ( viewModel.DataTag == null )
				{
					return viewModel.Tag;
				}
				else
				{
					return viewModel.DataTag;
				}
			}
		}

		void IDroppable.CreateFeedback()
		{
			// Feedback is created at most once per item and only while the view reports a drag in
			// progress.
			if (feedbackAdorner == null && ParentView.IsDragging)
			{
				UIElement visual = GetTreeViewItemContentPanel();
                if (visual == null)
                {
                    visual = this;
                }
                feedbackAdorner = new DragOverFeedbackAdorner(visual);
			}
		}

		void IDroppable.UpdateFeedback(DragDropFeedBack feedback)
		{
			// Ignored until CreateFeedback has made an adorner, and once the view's drag has
			// ended.
			if (feedbackAdorner != null && ParentView.IsDragging)
			{
				feedbackAdorner.UpdateFeedback(feedback);
			}
		}

		void IDroppable.RemoveFeedback()
		{
			// Safe to call repeatedly; after the first call there is nothing left to remove.
			if (feedbackAdorner != null)
			{
				feedbackAdorner.Remove();
				feedbackAdorner = null;
			}
		}

		DragDropEffect IDroppable.DragOver(DragDropStatus status)
		{
			// Both drag-over queries are delegated to the shared handler with this item as the
			// target.
			return dragDropHandler.DragOver(this, status);
		}

		DragDropEffect IDroppable.DragOperationChanged(DragDropStatus status)
		{
			return dragDropHandler.DragOperationChanged(this, status);
		}

		void IDroppable.Drop(DragDropStatus status)
		{
			((IDroppable)this).RemoveFeedback();
			// Feedback is removed before the handler processes the drop.
			dragDropHandler.Drop(this, status);
		}

		#endregion




	}
}
