using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using RallaVik;
using MineLia;
using MineLia.Util;
using MineLia.Controls;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Controls;

namespace IxteTia.ControlsImpl {
	/// <summary>
	/// Represents an overall View that can contain an arbitrary combination of swing and java widgets.
	/// This DesktopView is meant to be the ONLY class reference by the model, so it needs to be a shock-absorbant interface
	/// for widgets to interact with this desktop.
	/// </summary>
	public class DesktopView : IDesktopView, ICanvasCacheContainer {
    
		private ContentType contentType;
		private string style;
		private LayoutContent LayoutContent;
    
		public string ViewID { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public string Icon { get; set; }
		public bool CanHide { get; set; }
		public bool CanAutoHide { get; set; }
		public bool CanFloat { get; set; }
		public PerspectiveObjectView.Floating DefaultFloating { get; private set; }
		public bool IsOptional { get; set; }
		public bool IsStandalone { get; set; }
		public bool IsTemporary { get; set; }
		public bool ShouldBeBlocked { get; set; }
		public Grid MainGrid { get; set; }
		public FrameworkElement Content { get; set; }
		public bool NeedRecreate { get; set; }
		public string[] SiblingViewsOrHomePanes { get; private set; }
		public bool ForceSilentClosing { get; set; }
		public MainWindowView MainWindowView { get; set; }
    
		/// <summary>
		/// Is the default behavior to block views while a long calculation runs, but calculations can also use the
		/// showBlocked(viewId) method explicitly.
		/// </summary>
		public bool IsDefaultWidgetBlockingType { get; set; }
    
		/// <summary>
		/// This constructor is used for the display of temporary non-optional canvas view that currently is part of an existing
		/// view, which is why no call for MainWindowView.SetCanvasView is done here.
		/// </summary>
		/// <param name="viewID"> the ID of this view. </param>
		/// <param name="content"> <br/>
		/// The original canvas of the view containing the content to be replaced </param>
		/// <param name="canAutoHide"> can this view be auto-hidden. </param>
		/// <param name="canFloat"> can the view be floating. </param>
		/// <param name="defaultFloat"> the default floating mode. </param>
		/// <param name="mainWindowView"> The main window view that own this DesktopView. </param>
		public DesktopView(string viewID, FrameworkElement content, bool canAutoHide, bool canFloat, PerspectiveObjectView.Floating defaultFloat, ContentType type, String style, string[] siblingViewsOrHomePanes, MainWindowView mainWindowView) : this(viewID, false, false, true, canAutoHide, canFloat, defaultFloat, type, style, mainWindowView) {
			this.IsTemporary = true;
			// The siblings array is copied so later changes by the caller do not affect placement.
			// A null array throws here.
			this.SiblingViewsOrHomePanes = siblingViewsOrHomePanes.ToArray();
			if (type == ContentType.NONE) {
				// For content without a type, the grid is the content itself or, failing that, its
				// first logical Grid descendant; content with no Grid throws.
				MainGrid = content is Grid ? content as Grid : (Grid)content.FindLogicalChildren<Grid>().First();
				Content = content;
			}
		}
    
		/// <summary>
		/// Creates <code>DesktopView</code> object to be used when reading configuration from file or when crating
		/// views in settings dialog.
		/// </summary>
		/// <param name="viewID"> the ID of this view. </param>
		/// <param name="isOptional"> if this view is optional. </param>
		/// <param name="isStandalone"> if this view is standalone. </param>
		/// <param name="canHide"> can this view be hidden. </param>
		/// <param name="canAutoHide"> can this view be auto-hidden. </param>
		/// <param name="canFloat"> can the view be floating. </param>
		/// <param name="defaultFloat"> the default floating mode. </param>
		/// <param name="type"> content type. </param>
		/// <param name="style"> style for the content. </param>
		/// <param name="mainWindowView"> The main window view that created this view. </param>
		public DesktopView(string viewID, bool isOptional, bool isStandalone, bool canHide, bool canAutoHide, bool canFloat, PerspectiveObjectView.Floating defaultFloat, ContentType type, String style, MainWindowView mainWindowView) {
			this.ViewID = viewID;
			this.IsOptional = isOptional;
			this.IsStandalone = isStandalone;
			this.CanHide = canHide;
			this.CanAutoHide = canAutoHide;
			this.CanFloat = canFloat;
			this.DefaultFloating = defaultFloat;
			this.MainWindowView = mainWindowView;
			this.SiblingViewsOrHomePanes = null;
			if (type != ContentType.NONE) {
				CreateGrid(type, style);
			} else {
				MainGrid = null;
				Content = null;
			}
		}
    
		private bool blockingClose = true;
    
		/// <summary>
		/// recreate the grid with the common content type and style.
		/// </summary>
		public void RecreateGrid() {
			CreateGrid(this.contentType, this.style);
			// This requires a layout content to be set; the rebuilt content replaces what the
			// layout content shows.
			GetLayoutContent().Content = Content;
		}
    
		private void CreateGrid(ContentType type, String style) {
			MainGrid = null;
			contentType = type;
			this.style = style;
			switch (type) {
				case ContentType.CANVAS:
					String mainAxis = "main", widgetName = "main";
					Object widgetTag = null;
					// When a canvas is recreated, the name, target axis and tag of the existing
					// Canvas3D are carried over, so anything that finds it by these keeps working.
					// The first row (Auto) is left free and the canvas goes into the second row.
					Grid g = Content as Grid;
					if (g != null) {
						foreach (UIElement c in g.Children) {
							if (c is CsCustom.Canvas3D) {
								mainAxis = ((CsCustom.Canvas3D) c).TargetAxis;
								widgetName = ((CsCustom.Canvas3D) c).Name;
								widgetTag = ((CsCustom.Canvas3D) c).Tag;
							}
						}
					}
					Grid blockingDesktop = new Grid();
					RowDefinition row = new RowDefinition();
					row.Height = new GridLength(1.0, GridUnitType.Auto);
					blockingDesktop.RowDefinitions.Add(row);
					row = new RowDefinition();
					row.Height = new GridLength(1.0, GridUnitType.Star);
					blockingDesktop.RowDefinitions.Add(row);
					CsCustom.Canvas3D canvas = new CsCustom.Canvas3D(App.DesktopApplication.RendererEventClientPort);
					canvas.Name = widgetName;
					canvas.TargetAxis = mainAxis;
					canvas.Tag = widgetTag;
					Grid.SetRow(canvas, 1);
					blockingDesktop.Children.Add(canvas);
					GetCanvasCache().AddCanvas(canvas);
					Content = blockingDesktop;
					break;
				case ContentType.CANVAS_GRAPHICS_WPF:
					Grid canvasGraphicsGrid = new Grid();
					canvasGraphicsGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
					canvasGraphicsGrid.Visibility = Visibility.Visible;
					Grid.SetRow(canvasGraphicsGrid, 1);
					Grid.SetColumn(canvasGraphicsGrid, 0);
					Content = canvasGraphicsGrid;
					break;
				case ContentType.PROGRESS_BAR:
					ProgressPanel progressPanel = new ProgressPanel();
					MainGrid = progressPanel.MainPanel;
					Content = progressPanel;
					break;
				case ContentType.HELP:
					Grid helpGrid = new Grid();
					helpGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
					helpGrid.VerticalAlignment = VerticalAlignment.Stretch;
					RowDefinition helpRow = new RowDefinition();
					helpRow.Height = new GridLength(1.0, GridUnitType.Star);
					helpGrid.RowDefinitions.Add(helpRow);
					Content = helpGrid;
					break;
				case ContentType.APPLICATION:
					Grid grid = new Grid();
					RowDefinition appRow = new RowDefinition();
					appRow.Height = new GridLength(1.0, GridUnitType.Auto);
					grid.RowDefinitions.Add(appRow);
					appRow = new RowDefinition();
					appRow.Height = new GridLength(1.0, GridUnitType.Star);
					grid.RowDefinitions.Add(appRow);
					Content = grid;
					break;
				case ContentType.APPLICATION_EDITOR:
					Grid appEditorGrid = new Grid();
					Content = appEditorGrid;
					break;
			}
			// The style is looked up as a resource; when no such resource is found the content
			// gets no style.
			if (Content != null && style != null) {
				Content.Style = (Style)MainWindowView.TryFindResource(style);
			}
			// Types that do not set MainGrid themselves use the content as the grid when it is a
			// Grid; only the progress panel supplies a different inner grid.
			if (MainGrid == null) {
				MainGrid = Content as Grid;
			}
		}
    
		/// <summary>
		/// get the layout content.
		/// </summary>
		/// <returns> the LayoutContent. </returns>
		internal LayoutContent GetLayoutContent() {
			return LayoutContent;
		}
    
		/// <summary>
		/// is this layout content active. </summary>
		/// <returns> true if it is active, false otherwise. </returns>
		public bool IsLayoutActive() {
			return LayoutContent.IsActive;
		}
    
		/// <summary>
		/// get the anchorable layout content. </summary>
		/// <returns> the layout content if it is anchorable, null otherwise. </returns>
		internal LayoutAnchorable GetLayoutAnchorable() {
			return LayoutContent as LayoutAnchorable;
		}
    
		/// <summary>
		/// is this an editor layout content. </summary>
		/// <returns> true if this is a LayoutDocument, false otherwise. </returns>
		internal bool IsEditor() {
			return LayoutContent is LayoutDocument;
		}
    
		/// <summary>
		/// Sets the layout content for this desktop modes.
		/// </summary>
		/// <param name="lc"> the layout content. </param>
		internal void SetLayoutContent(LayoutContent lc) {
			// The equality guard keeps handlers from being subscribed twice when the same layout
			// content is passed again; everything below runs only on a real change.
			if (!Object.Equals(lc, LayoutContent)) {
				if (LayoutContent != null) {
					// Remove listeners and icon from old content if needed
					if (LayoutContent is LayoutAnchorable) {
						GetLayoutAnchorable().Hiding -= LayoutAnchorable_Hiding;
						GetLayoutAnchorable().IsVisibleChanged -= LayoutAnchorable_IsVisibleChanged;
					}
					LayoutContent.Closing -= LayoutContent_Closing;
					LayoutContent.Closed -= LayoutContent_Closed;
					LayoutContent.IsActiveChanged -= LayoutContent_IsActiveChanged;
        
					// Move icon to new content
					LayoutContent.Content = null;
					var icon = LayoutContent.IconSource;
					LayoutContent.IconSource = null;
					lc.IconSource = icon;
				} else {
					// This is the first attachment, so the icon is built from the Icon property
					// instead of being taken over.
					lc.IconSource = IxteTia.Controls.WidgetUtil.GetImageSource(Icon);
				}
				if (lc is LayoutAnchorable) {
					LayoutAnchorable anchorable = lc as LayoutAnchorable;
					anchorable.CanAutoHide = CanAutoHide;
					anchorable.CanHide = CanHide;
					IxteTia.Controls.DockablePaneBehavior.SetDescription(anchorable, Description);
					IxteTia.Controls.DockablePaneBehavior.SetIsStandalone(anchorable, IsStandalone);
				}
				lc.CanFloat = CanFloat;
				lc.ContentId = ViewID;
				lc.Title = Title;
				LayoutContent = lc;
				// Handlers are attached only after LayoutContent points at the new object.
				// LayoutContentSanityCheck compares the sender with this field, so an event raised
				// earlier would throw.
				if (LayoutContent is LayoutAnchorable) {
					GetLayoutAnchorable().Hiding += LayoutAnchorable_Hiding;
					GetLayoutAnchorable().IsVisibleChanged += LayoutAnchorable_IsVisibleChanged;
				}
				LayoutContent.Closing += LayoutContent_Closing;
				LayoutContent.Closed += LayoutContent_Closed;
				LayoutContent.IsActiveChanged += LayoutContent_IsActiveChanged;
			}
		}
    
		/// <summary>
		/// Disposes this view.
		/// </summary>
		internal void Dispose() {
			if (MainGrid != null) {
				IxteTia.Controls.WidgetUtil.DisposeWebBrowsers(MainGrid);
			}
			if (LayoutContent != null) {
				LayoutContent.Closing -= LayoutContent_Closing;
				LayoutContent.Closed -= LayoutContent_Closed;
				LayoutContent.IsActiveChanged -= LayoutContent_IsActiveChanged;
				// A NullReferenceException from Close is tolerated only while the main view is
				// shutting down; in any other state it is rethrown unchanged.
				try {
					LayoutContent.Close();
				} catch (System.NullReferenceException) {
					if (!GetMainWindow().MainView.IsClosed()) {
						throw;
					}
				}
			}
		}
    
		internal void AddAnchorableToNewPane(LayoutAnchorablePane leftPane, bool visible) {
			SetLayoutContent(new LayoutAnchorable());
			leftPane.Children.Add(GetLayoutAnchorable());
			if (!visible) {
				HideSilently();
			}
		}
    
		internal void AddDocumentToNewPane(LayoutDocumentPane pane) {
			SetLayoutContent(new LayoutDocument());
			pane.Children.Add(GetLayoutContent());
		}
    
		/// <summary>
		/// Shows this desktop view and makes it visible.
		/// </summary>
		internal void Show() {
			if (LayoutContent is LayoutAnchorable) {
				GetLayoutAnchorable().Show();
				if (LayoutContent.IsFloating) {
					foreach (LayoutFloatingWindowControl window in MainWindowView.PerspectiveHandler.CurrentPerspective.DockingManager.FloatingWindows) {
						LayoutAnchorableFloatingWindow anchorableFloatingWindow = window.Model as LayoutAnchorableFloatingWindow;
						if (anchorableFloatingWindow != null && anchorableFloatingWindow.Descendents().OfType<LayoutAnchorable>().Contains(LayoutContent) && window.Visibility != Visibility.Visible) {
							window.Show();
						}
					}
				}
				if (ViewID == "helpview") {
					MainWindowView.mainWindow.HelpManager.IsShowingHelpView = true;
				}
			}
		}
    
		/// <summary>
		/// Hide the view without activating another one.
		/// This method will not try to change the view finder search method because that will cause a deadlock (sorry).
		/// </summary>
		public void HideSilently() {
			// The Hiding and Closed handlers read ForceSilentClosing to decide whether
			// CloseDesktopView is forced. The old value is restored in finally so a nested or
			// failing hide cannot leave the flag set.
			bool oldForceSilentClosing = ForceSilentClosing;
			ForceSilentClosing = true;
			try {
				if (LayoutContent is LayoutAnchorable) {
					GetLayoutAnchorable().Hide();
				} else if (LayoutContent != null) {
					LayoutContent.Close();
				}
			} finally {
				ForceSilentClosing = oldForceSilentClosing;
			}
		}
    
		public void Hide() {
			if (LayoutContent != null) {
				if (LayoutContent is LayoutAnchorable) {
					if (LayoutContent.Root != null) {
						GetLayoutAnchorable().Hide();
					}
					// Adding an else block here cause a deadlock (sorry).
				} else {
					throw new Exception("Functionality not available to documents");
				}
			}
		}
    
		public void Close() {
			if (LayoutContent != null && LayoutContent.Root != null) {
				LayoutContent.Close();
			}
		}
    
		public void Remove() {
			MainWindowView.RemoveViewFromViewDictionary(this);
			if (LayoutContent != null) {
				if (LayoutContent is LayoutAnchorable) {
					GetLayoutAnchorable().Hiding -= LayoutAnchorable_Hiding;
					GetLayoutAnchorable().IsVisibleChanged -= LayoutAnchorable_IsVisibleChanged;
				}
				LayoutContent.Closing -= LayoutContent_Closing;
				LayoutContent.Closed -= LayoutContent_Closed;
				LayoutContent.IsActiveChanged -= LayoutContent_IsActiveChanged;
			}
		}
    
		/// <summary>
		/// get the main grid.
		/// </summary>
		/// <returns> the main grid. </returns>
		public Grid GetMainGrid() {
			return MainGrid;
		}
    
		/// <summary>
		/// gets the view id.
		/// </summary>
		/// <returns> the view ID. </returns>
		public string GetViewContainerTag() {
			return ViewID;
		}
    
		/// <summary>
		/// does this view exist in the current perspective. </summary>
		/// <returns> true if it exists, false otherwise. </returns>
		public bool ViewExists() {
			return LayoutContent != null && MainWindowView.PerspectiveHandler.CurrentPerspective != null && MainWindowView.PerspectiveHandler.CurrentPerspective.Contains(LayoutContent);
		}
    
		public bool IsViewVisible() {
			// A document counts as visible whenever it is in the current perspective; an
			// anchorable must also be visible.
			return LayoutContent != null && MainWindowView.PerspectiveHandler.CurrentPerspective.Contains(LayoutContent) && (LayoutContent is LayoutDocument || GetLayoutAnchorable().IsVisible);
		}
    
		// Helps when IsViewVisible() returns false after e.g. a restart with visible help.
		public bool NeedsAndGetsARestart() {
			// This applies only to content that has been initialized but is detached from any
			// layout root. Content still parented by a different DockingManager is released so it
			// can be hosted again.
			if (LayoutContent != null && LayoutContent.Root == null && LayoutContent.Content is FrameworkElement && (LayoutContent.Content as FrameworkElement).IsInitialized) {
				if (LayoutContent.Parent != null) {
					LayoutContent.Parent.RemoveChild(LayoutContent);
				}
				// If a returning LayoutView was not closed at restart, it needs a DockingManager to avoid crash.
				if ((LayoutContent.Content as FrameworkElement).Parent is DockingManager && (LayoutContent.Content as FrameworkElement).Parent != MainWindowView.PerspectiveHandler.CurrentPerspective.DockingManager) {
					LayoutContent.Content = null;
					return true;
				}
				// The New doesn't get added properly if restarted from minimized state so we do it manually instead.
				foreach (LayoutDocumentPane pane in MainWindowView.PerspectiveHandler.CurrentPerspective.DockingManager.Layout.Descendents().OfType<LayoutDocumentPane>()) {
					try {
						pane.Children.Add(LayoutContent);
					} catch (System.Exception) {
					}
					return true;
				}
			}
			return false;
		}
    
		public bool IsViewHidden() {
			// A view without layout content counts as hidden. Documents in the perspective never
			// count as hidden.
			return LayoutContent == null || MainWindowView.PerspectiveHandler.CurrentPerspective.Contains(LayoutContent) && (LayoutContent is LayoutAnchorable && (GetLayoutAnchorable().IsHidden || !GetLayoutAnchorable().IsVisible));
		}
    
		public void SetIcon(string image) {
			this.Icon = image;
			if (LayoutContent != null) {
				LayoutContent.IconSource = IxteTia.Controls.WidgetUtil.GetImageSource(image);
			}
		}
    
		public void SetTitle(string title) {
			this.Title = title;
			if (LayoutContent != null) {
				LayoutContent.Title = title;
			}
		}
    
		public void SetDescription(string description) {
			this.Description = description;
			if (LayoutContent is LayoutAnchorable) {
				IxteTia.Controls.DockablePaneBehavior.SetDescription(GetLayoutAnchorable(), this.Description);
			}
		}
    
		public void SetCanHide(bool canHide) {
			this.CanHide = canHide;
			if (LayoutContent is LayoutAnchorable) {
				GetLayoutAnchorable().CanHide = canHide;
			} else {
				throw new Exception("Functionality not available to documents");
			}
		}
    
		public void SetBlockingClose(bool blockingClose) {
			this.blockingClose = blockingClose;
		}
    
		private string disableCloseSpecialState = null;
    
		/// <summary>
		/// Blocks tab closing when specified state is in MainWindow.SpecialStates.
		/// </summary>
		/// <param name="disableCloseSpecialState"> Special state name or null if none, recommend DialogState </param>
		public void SetDisableCloseSpecialState(string disableCloseSpecialState) {
			this.disableCloseSpecialState = disableCloseSpecialState;
		}
    
		public bool BlockingClosing() {
			return blockingClose;
		}
    
		public bool GetCanHide() {
			return CanHide;
		}
    
		private MainWindow GetMainWindow() {
			return MainWindowView.mainWindow;
		}
    
		private CanvasCache canvasCache = null;
    
		/// <summary>
		/// get the canvas cache. </summary>
		/// <returns> the canvas cache. </returns>
		public CanvasCache GetCanvasCache() {
			// The cache is created on first request and then reused for the life of the view.
			if (canvasCache == null) {
				canvasCache = new CanvasCache();
			}
			return canvasCache;
		}

		int initialEditorPosition = -1;
		/// <summary>
		/// Sets an initial editor position, if not at Placing time the position can be increased by the number of more opened
		/// editors that belongs to the same group, typically the editors opened from a file or double-cliking in the main
		/// windows (geometry, mesh).This position is valid in docking layout editor areas, in other types the value is
		/// ignored.
		/// </summary>
		/// <param name="editorPosition"> the editor position value or -1 to ignore. </param>
		public void SetEditorPosition(int editorPosition) {
			initialEditorPosition = editorPosition;
		}

		/// <summary>
		/// Shows this DesktopView.
		/// </summary>
		public void Show(ViewUtil.ShowViewOperation operation) {
			// Without a current perspective there is no layout to show in, so the call does
			// nothing.
			if (MainWindowView.PerspectiveHandler.CurrentPerspective != null) {
				ILayoutPane placedLayoutPane = null;
				if (NeedRecreate) {
					NeedRecreate = false;
					CreateGrid(contentType, style);
					if (GetLayoutContent() != null) {
						GetLayoutContent().Content = Content;
					}
				}
				if (!ViewExists()) {
					LayoutContent layoutContent = MainWindowView.PerspectiveHandler.CurrentPerspective.GetLayoutContent(ViewID);
					if (layoutContent != null) {
						if (!Object.Equals(layoutContent, GetLayoutContent())) {
							SetLayoutContent(layoutContent);
						}
					} else {
						// Must place this view myself
						layoutContent = GetLayoutContent();
						if (layoutContent == null) {
							if (MainWindowView.PerspectiveHandler.PerspectiveDefinition[MainWindowView.PerspectiveHandler.CurrentPerspective.Type].Data.IsDocument(ViewID)) {
								layoutContent = new LayoutDocument();
							} else {
								layoutContent = new LayoutAnchorable();
							}
							SetLayoutContent(layoutContent);
						}
						placedLayoutPane = Place();
						if (placedLayoutPane == null) {
							throw new Exception("Placing of desktop view " + ViewID + " failed in Perspective " + MainWindowView.GetPerspective() + ".");
						}
					}
					GetLayoutContent().Content = Content;
					// The layout content is bound to Content before the perspective checks the
					// view.
					MainWindowView.PerspectiveHandler.CurrentPerspective.SanityCheckView(this);
				}
				if (operation == ViewUtil.ShowViewOperation.SHOW) {
					if (LayoutContent is LayoutAnchorable) {
						// A hidden anchorable that was just placed is already shown by placement,
						// so only one that was already in the layout is re-shown here. Each pane's
						// selection is recorded first because Show selects the shown view. The
						// pane's earlier selection is then activated again, so the view reappears
						// without taking over its pane.
						if (placedLayoutPane == null && GetLayoutAnchorable().IsHidden) {
							Dictionary<LayoutAnchorablePane, String> previousSelectedDocuments = new Dictionary<LayoutAnchorablePane, String>();
							foreach (LayoutAnchorablePane leftPane in LayoutContent.Root.Manager.Layout.Descendents().OfType<LayoutAnchorablePane>().ToArray()) {
								if (leftPane.SelectedContent != null) {
									previousSelectedDocuments.Add(leftPane, leftPane.SelectedContent.ContentId);
								}
							}
							Show();
							LayoutAnchorablePane leftPaneofHidden = LayoutContent.Parent as LayoutAnchorablePane;
							if (leftPaneofHidden != null && previousSelectedDocuments.ContainsKey(leftPaneofHidden)) {
								MainWindowView.GetStoredView(previousSelectedDocuments[leftPaneofHidden]).Activate(null);
							}
						}
					} else {
						throw new Exception("Functionality not available to documents");
					}
				} else if (operation == ViewUtil.ShowViewOperation.SHOW_WITHOUT_FOCUS) {
					// The view that was active before is re-activated afterwards together with the
					// element that had keyboard focus, so showing this view does not move focus.
					DesktopView activeView = MainWindowView.getActiveView();
					Show();
					if (activeView != null) {
						activeView.Activate(Keyboard.FocusedElement as FrameworkElement);
					}
				} else {
					Show();
					Activate(null);
				}
			}
		}
    
		/// <summary>
		/// Tries to Place this anchorable or document layout based on the view or pane ordering specification
		/// given in the active perspective definition view tag for this view or the default view ordering priority
		/// if none is specified, if a match is not found the home pane is used.
		/// The position is also verified not to be in conflict with settings, results, developer and model builder
		/// background or parameter editor views, the only valid spot for those, or with the canvas views.
		/// </summary>
		/// <returns> the pane with the placed layout content
		/// or null if the view could not be placed as specified.
		/// </returns>
		internal ILayoutPane Place() {
			ILayoutPane placedLayoutPane = null;
			DockingManager dockingManager = MainWindowView.PerspectiveHandler.CurrentPerspective.DockingManager;
			if (LayoutContent is LayoutDocument) {
				IEnumerable<LayoutDocumentPane> editorAreas = dockingManager.Layout.Descendents().OfType<LayoutDocumentPane>();
				if (editorAreas.Count() > 0) {
					PerspectiveData data = MainWindowView.PerspectiveHandler.PerspectiveDefinition[MainWindowView.PerspectiveHandler.CurrentPerspective.Type].Data;
					PerspectiveObjectEditorArea editorArea = data.GetContainerOfView(ViewID) as PerspectiveObjectEditorArea;
					bool placedAsSingleton = false;
					//First we try to place in the ordered position if the editor view is one of the specified singelton views.
					if (editorArea != null) {
						PerspectiveObjectView[] singletonViews = editorArea.SingletonViews;
						if (singletonViews.Any(v => ViewID == v.ViewTag)) {
							// Singleton editors always go to the front of the first editor area,
							// whatever the initial editor position.
							editorAreas.First().Children.Insert(0, LayoutContent);
							placedAsSingleton = true;
						}
					}
					if (!placedAsSingleton) {
						// Insert accepts an index from 0 up to Count inclusive. For example, with
						// 3 editors a position of 3 appends and a position of 4 falls back to Add.
						if (initialEditorPosition >= 0 && editorAreas.First().Children.Count() >= initialEditorPosition) {
							editorAreas.First().Children.Insert(initialEditorPosition, LayoutContent);
						} else {
							editorAreas.First().Children.Add(LayoutContent);
						}
					}
					// The position applies to one placement only; later placements append unless
					// SetEditorPosition is called again.
					initialEditorPosition = -1;
					placedLayoutPane = editorAreas.First();
				}
			} else {
				if (SiblingViewsOrHomePanes != null) {
					// Entries are tried in order and the first one that yields a pane wins. Each
					// entry is either an editor-area relation keyword or the ID of a visible view
					// to dock beside.
					foreach (string siblingViewOrHomePane in SiblingViewsOrHomePanes) {
						if (placedLayoutPane == null) {
							var relation = PerspectiveDefinition.GetViewToEditorPaneRelation(siblingViewOrHomePane);
							if (relation != null) {
								bool before = PerspectiveDefinition.ViewToEditorPaneRelation.BEFORE == relation || PerspectiveDefinition.ViewToEditorPaneRelation.BEFORE_VERTICAL == relation;
								bool horizontal = PerspectiveDefinition.ViewToEditorPaneRelation.BEFORE == relation || PerspectiveDefinition.ViewToEditorPaneRelation.AFTER == relation;
								placedLayoutPane = putAnchorableNextToDocumentPane(before, horizontal, dockingManager);
							} else {
								placedLayoutPane = PlaceAnchorableByOrIn(siblingViewOrHomePane, dockingManager);
							}
						}
					}
				}
				// Fallbacks in order: next to the settings view if it is visible, then the first
				// anchorable pane anywhere. If there is neither, null is returned and Show throws.
				if (placedLayoutPane == null) {
					placedLayoutPane = PlaceAnchorableByOrIn("settings", dockingManager);
					if (placedLayoutPane == null) {
						IEnumerable<LayoutAnchorablePane> leftPanes = dockingManager.Layout.Descendents().OfType<LayoutAnchorablePane>();
						if (leftPanes.Count() > 0) {
							placedLayoutPane = leftPanes.First();
							leftPanes.First().Children.Add(GetLayoutAnchorable());
						}
					}
				}
			}
			return placedLayoutPane;
		}
    
		private ILayoutPane putAnchorableNextToDocumentPane(bool before, bool horizontal, DockingManager dockingManager) {
			ILayoutPane placedLayoutPane = null;
			IEnumerable<LayoutDocumentPane> editorAreas = dockingManager.Layout.Descendents().OfType<LayoutDocumentPane>();
			if (editorAreas.Count() > 0) {
				ILayoutPanelElement editorElement = editorAreas.First();
				// The walk goes up until the parent is a LayoutPanel. editorElement is then the
				// direct child of that panel that holds the editor area, and it becomes the unit
				// that the new pane is placed beside.
				while (editorElement.Parent != null && !(editorElement.Parent is LayoutPanel)) {
					editorElement = editorElement.Parent as ILayoutPanelElement;
				}
				LayoutPanel editorPane = editorElement.Parent as LayoutPanel;
				// If the panel's orientation does not match the requested direction, the editor
				// element is wrapped in a new panel with the requested orientation. The wrapper
				// takes the old panel's dock size and the editor's index, so the rest of the
				// layout keeps its proportions.
				if (horizontal != (editorPane.Orientation == Orientation.Horizontal)) {
					LayoutPanel horizontalPane = new LayoutPanel();
					horizontalPane.DockHeight = editorPane.DockHeight;
					horizontalPane.DockWidth = editorPane.DockWidth;
					horizontalPane.Orientation = horizontal ? Orientation.Horizontal : Orientation.Vertical;
					int indexOfEditor = editorPane.IndexOfChild(editorElement);
					horizontalPane.Children.Add(editorElement);
					editorPane.InsertChildAt(indexOfEditor, horizontalPane);
					editorPane = horizontalPane;
				}
				int parentArea = editorPane.IndexOfChild(editorElement);
				LayoutAnchorablePane wantedPlacementPane = null;
				// This is the neighbour on the requested side. For example, with the editor at
				// index 2, "before" looks at index 1 and "after" at index 3. An existing
				// anchorable pane there is reused instead of adding another one.
				int wantedPlacementPaneIndex = parentArea + (before ? -1 : 1);
				if (wantedPlacementPaneIndex >= 0 && wantedPlacementPaneIndex < editorPane.ChildrenCount && editorPane.Children[wantedPlacementPaneIndex] is LayoutAnchorablePane) {
					wantedPlacementPane = editorPane.Children[wantedPlacementPaneIndex] as LayoutAnchorablePane;
				}
				if (wantedPlacementPane == null) {
					wantedPlacementPane = new LayoutAnchorablePane();
					// Copy size from declared view relation or default anchorable width/height;
					PerspectiveDefinition perspectiveDefinition = MainWindowView.PerspectiveHandler.PerspectiveDefinition[MainWindowView.PerspectiveHandler.CurrentPerspective.Type];
					foreach (string tempTag in perspectiveDefinition.TemporaryViews.Keys) {
						if (ViewID.StartsWith(tempTag)) {
							AbstractPerspectiveObjectGroup container = perspectiveDefinition.Data.GetContainerOfView(tempTag);
							// An absolute size greater than 0 takes precedence; otherwise the
							// relative size becomes a star length. Only the first temporary-view
							// tag that ViewID starts with is used, and with no match the new pane
							// keeps its default size.
							GridLength size = container.AbsoluteSize[0] > 0 ? new GridLength(container.AbsoluteSize[0]) : new GridLength(container.RelativeSize[0], GridUnitType.Star);
							if (horizontal) {
								wantedPlacementPane.DockWidth = size;
							} else {
								wantedPlacementPane.DockHeight = size;
							}
							break;
						}
					}
					// Inserting at the editor's own index places the new pane before it and pushes
					// the editor one step later. parentArea + 1 places it after the editor.
					editorPane.InsertChildAt(before ? parentArea : parentArea + 1, wantedPlacementPane);
				}
				wantedPlacementPane.Children.Add(LayoutContent as LayoutAnchorable);
				placedLayoutPane = wantedPlacementPane;
			}
			return placedLayoutPane;
		}
    
		private ILayoutPane PlaceAnchorableByOrIn(string viewOrPane, DockingManager dockingManager) {
			DesktopView viewOrParent = MainWindowView.GetStoredView(viewOrPane);
			if (viewOrParent != null) {
				LayoutAnchorable anchorable = GetLayoutAnchorable();
				LayoutAnchorable anchorableToSnapTo = viewOrParent.GetLayoutAnchorable();
				if (anchorableToSnapTo != null && viewOrParent.IsViewVisible()) {
					return PutAnchorableNextTo(anchorable, anchorableToSnapTo);
				}
			}
			return null;
		}
    
		/// <summary>
		/// Puts the layoutAnchorableToPlace next to layoutAnchorableToPutNextTo.
		/// It does not really matter if they are in the same anchor group or if they are floating or
		/// if they are in auto-hidden mode or not, this method will still work.
		/// </summary>
		/// <param name="layoutAnchorableToPlace"> the view to place </param>
		/// <param name="layoutAnchorableToPutNextTo"> the view close to where the other one should be placed.
		/// </param>
		/// <returns> ILayoutPane with the placed layout content. </returns>
		public static LayoutAnchorablePane PutAnchorableNextTo(LayoutAnchorable layoutAnchorableToPlace, LayoutAnchorable layoutAnchorableToPutNextTo) {
			// An auto-hidden anchorable is not parented by its normal LayoutAnchorablePane, so it
			// is docked temporarily to get that pane and then auto-hidden again. The new view ends
			// up in the same group, auto-hidden with it.
			bool autoHide = false;
			if (layoutAnchorableToPutNextTo.IsAutoHidden) {
				autoHide = true;
				layoutAnchorableToPutNextTo.ToggleAutoHide();
			}
			LayoutAnchorablePane parent = layoutAnchorableToPutNextTo.Parent as LayoutAnchorablePane;
			parent.Children.Add(layoutAnchorableToPlace);
			if (autoHide) {
				layoutAnchorableToPutNextTo.ToggleAutoHide();
			}
			return parent;
		}
    
		internal LayoutAnchorablePane getParentLayoutAnchorablePane() {
			if (LayoutContent != null) {
				ILayoutElement parent = LayoutContent.Parent;
				if (parent != null && parent is LayoutAnchorablePane) {
					return parent as LayoutAnchorablePane;
				}
			}
			return null;
		}
    
		/// <summary>
		/// Give focus and bring desktop view in front if no DesktopView is covering this.
		/// </summary>
		/// <param name="operation"> the show operation. </param>
		/// <param name="control"> the control to focus or null. </param>
		public void Activate(ViewUtil.ShowViewOperation operation, FrameworkElement control) {
			// The plain SHOW operation never activates. Activation is also skipped while another
			// of the application's windows is the active one, so focus is not pulled across
			// windows.
			if (LayoutContent != null && !(operation == ViewUtil.ShowViewOperation.SHOW)) {
				if (!this.MainWindowView.IsActive && App.DesktopApplication.WindowManager.Count > 1) {
					foreach (MainWindow window in App.DesktopApplication.WindowManager) {
						if (((MainWindowView)window.MainView).IsActive) {
							return;
						}
					}
				}
        
				DesktopView activeView = null;
				FrameworkElement previousTopControl = null;
              
				if (operation != ViewUtil.ShowViewOperation.SHOW_WITH_FOCUS) {
					LayoutAnchorablePane thisLayoutAnchorablePane = getParentLayoutAnchorablePane();
					activeView = this.MainWindowView.getActiveView();
					previousTopControl = Keyboard.FocusedElement as FrameworkElement;
					if (activeView != null && thisLayoutAnchorablePane != null) {
						// The previous view is not brought back when it shares this pane or is
						// auto-hidden, because re-activating it would cover this view or pop it
						// out again.
						if (thisLayoutAnchorablePane.Children.Contains(activeView.LayoutContent) || activeView.GetLayoutAnchorable() != null && activeView.GetLayoutAnchorable().IsAutoHidden) {
							// We will not bring activeView in front after activity here since it would bring this panel on top of it.
							activeView = null;
						}
					} 
				}
				// These flags are one-shot inputs for LayoutContent_IsActiveChanged, which applies
				// them and then clears them.
				gainFocus = operation == ViewUtil.ShowViewOperation.SHOW_WITH_FOCUS;
				muteHelpContextChange = operation == ViewUtil.ShowViewOperation.SHOW_WITHOUT_FOCUS;
				
				try {
					Activate(control);
				} finally {
					// Try to bring activeView in front again
					if (activeView != null) {
						// The re-activation is silent, so it does not send a second
						// ViewActivatedCommand; it runs in finally so the earlier view is restored
						// even if activation throws.
						activeView.Activate(previousTopControl, true);
					}
				}
			}
		}
    
		/// <summary>
		/// Give focus and bring desktop view in front if no DesktopView is covering this.
		/// </summary>
		public void Activate(FrameworkElement widgetToFocus) {
			Activate(widgetToFocus, false);
		}
    
		/// <summary>
		/// Give focus and bring desktop view in front if no DesktopView is covering this.
		/// </summary>
		public void Activate(FrameworkElement widgetToFocus, bool silentActivate) {
			this.silentActivate = silentActivate;
			if (LayoutContent != null) {
				if (LayoutContent is LayoutAnchorable) {
					LayoutAnchorable layoutAnchorable = GetLayoutAnchorable();
					if (layoutAnchorable.IsAutoHidden) {
						layoutAnchorable.ToggleAutoHide();
					}
				}
				
				// Setting IsActive is retried up to 11 times (i from 0 through 10) and stops at
				// the first attempt that takes. WidgetToFocus is set before each attempt because
				// the IsActiveChanged handler clears it.
				if (!LayoutContent.IsActive) {
					// Java content will not become active without this loop.
					for (int i = 0; i <= 10; i++) {
						WidgetToFocus = widgetToFocus;
						LayoutContent.IsActive = true;
						if (LayoutContent.IsActive) {
							break;
						}
					}
				} else if (widgetToFocus != null) {
					MainWindowView.mainWindow.SetFocus(widgetToFocus);
					gainFocus = false;
				}

				if (ViewID.Equals("helpview")) {
					if (MainWindowView.PerspectiveHandler.CurrentPerspective != null) {
						MainWindowView.mainWindow.HelpManager.AddHelpView(MainWindowView.PerspectiveHandler.CurrentPerspective.Type, this);
					}
				}
			}
		}
    
		/// <summary>
		/// Every layout event must come from the layout content currently owned by a view that is
		/// still registered under its ViewID; anything else throws.
		/// </summary>
		private void LayoutContentSanityCheck(LayoutContent lc) {
			if (!Object.Equals(this, MainWindowView.GetStoredView(ViewID))) {
				throw new Exception("A " + typeof(DesktopView).Name + " " + ViewID + " not in views collection listened to event.");
			}
			if (lc == null || !(lc).Equals(LayoutContent)) {
				throw new Exception("Wrong LayoutContent in " + typeof(DesktopView).Name + " " + ViewID + " that listened to event.");
			}
		}
    
		private void LayoutAnchorable_Hiding(object sender, global::System.ComponentModel.CancelEventArgs e) {
			LayoutContentSanityCheck(sender as LayoutContent);
			if (IsTemporary) {
				Remove();
			}
			if (ViewID.Equals("helpview")) {
				MainWindowView.mainWindow.HelpManager.IsShowingHelpView = false;
			}
			// Mandatory views (neither optional nor temporary) are always force-closed, as is any
			// close started by HideSilently.
			bool forceClose = ForceSilentClosing || (!IsOptional && !IsTemporary);
			MainWindowView.mainWindow.CloseDesktopView(this, forceClose);
			// Closing disposed the canvas of a canvas view: a later Show makes a new one.
			NeedRecreate = NeedRecreate || contentType == ContentType.CANVAS;
		}
    
		private void LayoutContent_Closed(object sender, EventArgs e) {
			LayoutContentSanityCheck(sender as LayoutContent);
			if (IsTemporary) {
				Remove();
			}
			bool forceClose = ForceSilentClosing || (!IsOptional && !IsTemporary);
			MainWindowView.mainWindow.CloseDesktopView(this, forceClose);
			// Closing disposed the canvas of a canvas view: a later Show makes a new one.
			NeedRecreate = NeedRecreate || contentType == ContentType.CANVAS;
			// Only documents give up their layout content after closing, so a later Show creates a
			// new document. Anchorables keep theirs and can be shown again.
			if (LayoutContent is LayoutDocument) {
				// To avoid memory leaks.
				LayoutContent.Closing -= LayoutContent_Closing;
				LayoutContent.Closed -= LayoutContent_Closed;
				LayoutContent.IsActiveChanged -= LayoutContent_IsActiveChanged;
				LayoutContent = null;
			}
		}

		private void LayoutContent_Closing(object sender, global::System.ComponentModel.CancelEventArgs e) {
			// The cancel check comes before the sanity check, so a close vetoed by a special state
			// never reaches the rest of the handler.
			if (disableCloseSpecialState != null && GetMainWindow().SpecialStates.Contains(disableCloseSpecialState)) {
				e.Cancel = true;
				return;
			}
			LayoutContentSanityCheck(sender as LayoutContent);
			if (!ForceSilentClosing && ViewID.Equals("helpview")) {
				MainWindowView.mainWindow.HelpManager.IsShowingHelpView = false;
			}
      
			// When the last document in an active pane of a split editor group closes, the
			// selected document of another pane in that group is activated, so focus stays in the
			// editor area.
			if (LayoutContent is LayoutDocument && LayoutContent.IsActive && LayoutContent.Parent.ChildrenCount == 1 && LayoutContent.Parent.Parent is LayoutDocumentPaneGroup) {
				// This is a way to set the focus to the correct editor area again when the last editor in the active editor group is closed 
				LayoutDocumentPaneGroup group = LayoutContent.Parent.Parent as LayoutDocumentPaneGroup;
				if (group.ChildrenCount > 1) {
					LayoutDocument anotherDocument = group.Descendents().OfType<LayoutDocument>().Select(v => v).Where(v => v.IsSelected && !LayoutContent.Parent.Equals(v.Parent)).FirstOrDefault();
					if (anotherDocument != null && !MainWindowView.IsForceClosing) {
						MainWindowView.mainWindow.CommandManager.Run(new IxteTia.Bridge.ViewActivatedCommand(MainWindowView.mainWindow, anotherDocument.ContentId, true));
					}
				}
			}
		}
    
		private void LayoutAnchorable_IsVisibleChanged(object sender, EventArgs e) {
			// An active, visible anchorable is forced to be selected to keep AvalonDock's active
			// and selected states consistent.
			if (GetLayoutAnchorable().IsVisible && GetLayoutAnchorable().IsActive && !GetLayoutAnchorable().IsSelected) {
				// Workaround in 4.3b and up to avoid NPE in AvalonDock.
				GetLayoutAnchorable().IsSelected = true;
			}
		}
    
		private bool gainFocus;
		private bool muteHelpContextChange;
		private bool silentActivate;
		private FrameworkElement WidgetToFocus;
		private void LayoutContent_IsActiveChanged(object sender, EventArgs e) {
			// silentActivate is read and cleared at the start, so it affects only the one
			// activation event that follows Activate(widget, true).
			bool silent = silentActivate;
			silentActivate = false;
			if (MainWindowView.PerspectiveHandler.CurrentPerspective != null && !MainWindowView.PerspectiveHandler.CurrentPerspective.SuspendActivationCommand) {
				LayoutContentSanityCheck(sender as LayoutContent);
				if (LayoutContent.IsActive) {
					if (LayoutContent is LayoutDocument) {
						MainWindowView.mainWindow.TriggerFocusLost(false, false);
					}
					if (gainFocus) {
						if (WidgetToFocus != null) {
							MainWindowView.mainWindow.SetFocus(WidgetToFocus);
						} else {
							SetFocus();
						}
					}
					// Context help follows focus only while the help view is showing and nothing
					// mutes it. The help view, the canvas view and the application editor views
					// never change the help context.
					if (!MainWindowView.MuteHelpContextChange && !muteHelpContextChange && !MainWindowView.IsForceClosing && !SystemUtil.IsCadDesktop && MainWindowView.mainWindow.HelpManager.IsShowingHelpView && !"helpview".Equals(ViewID) && !"canvasview".Equals(ViewID) && !MainWindowView.GetActiveView().StartsWith("application_editor_view")) {
						MainWindowView.mainWindow.HelpManager.UpdateContextHelpOnFocusChange();
					}
				}
				if (!MainWindowView.IsForceClosing && !silent) {
					MainWindowView.mainWindow.CommandManager.Run(new IxteTia.Bridge.ViewActivatedCommand(MainWindowView.mainWindow, LayoutContent.ContentId, LayoutContent.IsActive));
				}
			}
			// The one-shot focus and help flags are reset even when the perspective suspends
			// activation commands, so they cannot leak into a later activation.
			WidgetToFocus = null;
			gainFocus = false;
			muteHelpContextChange = false;
			// Running a dialog modeless has a problem where if we detach a dialog (navigation pane behind dialog goes to foreground)
			// we must now and then do this to make sure the right dialog is on top and not e.g Play Solving Window.
			if (LayoutContent.IsActive) {
				XFiles.XDialog.ViewActivated((sender as LayoutContent).ContentId);
			}
		}
    
		public void Connect(Grid grid) {
		}
    
		public void SetFocus() {
			if (LayoutContent != null) {
				LayoutContent.IsActive = true;
				SetFocus(false);
			}
		}
    
		public void SetFocus(bool forceFocusToTopGrid) {
			if (!forceFocusToTopGrid) {
				MainWindowView.mainWindow.SetFocus(MainGrid);
			} else {
				MainWindowView.mainWindow.ForceFocus(MainGrid);
			}
		}
	}
}
