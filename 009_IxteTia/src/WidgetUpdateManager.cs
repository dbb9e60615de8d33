/*
 * Applies a batch of NWidgetChange records to the WPF main window. UpdateWidgets is the entry
 * point: it forwards CAD toolbar selections, drops changes aimed at dead views or not marked for
 * the GUI, and then lets GetNewSections, UpdateForms and AddCards build or fetch missing sections
 * and cards. After that, ModifyWidgets applies everything else. Sections and cards are fetched
 * synchronously with RunAndWait, and changes that fall inside a freshly built section or card are
 * removed from the batch. ModifyWidgets dispatches each change either to window-level calls on
 * MainView or, after finding the target control by its path, view and container tags, to one of
 * the Update helpers. Perspective switches, closing of volatile views and desktop resets are
 * collected during the loop and applied once after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using IxteTia.Bridge;
using MineLia;
using MineLia.Controls;
using IxteTia.ControlsImpl;
using IxteTia.Controls;
using IxteTia.Util;
using Rennetor.NData;
using Rennetor.Command;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using Rennetor.Log;
using Xceed.Wpf.AvalonDock.Layout;
using System.Diagnostics;
using RallaVik;
using System.Collections;
using Java.Cmd;

namespace IxteTia
{
    /// <summary>
    /// Keeps no state of its own apart from the window reference. Every change is applied directly
    /// to controls that are reached through mainWindow, its MainView, its ViewManager and its
    /// CommandManager.
    /// </summary>
    public class WidgetUpdateManager
    {
        /// <summary>
        /// The single source for everything this class touches: views, dialogs, the command
        /// manager, special states and the code editor model.
        /// </summary>
        private MainWindow mainWindow;

        /// <summary>
        /// The window must already have its MainView and ViewManager set up before UpdateWidgets is
        /// called, because every update path dereferences them without checking for null.
        /// </summary>
        public WidgetUpdateManager(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }

        /// <summary>
        /// Update the list of NWidgets.
        /// 
        /// 1. Process processCadSpecificChanges
        /// 2. Get the NWidget changes whose ViewTag is not in deadViews, also marked for GUI changes, and add them to a new list.
        /// 3. Store (push to stack) the active ribbon tab.
        /// 4. Fix the missing section problem. If a section was opened and then later looked up after the fact, it was going to exist in the logical tree but not visually. This fixes that bug, by identifying the sectionActions that need to be displayed. If they are not, then we create/modify the existing action and add it to the list.
        /// 5. Process updateFormChanges, new card Actions and card changes.
        /// 6. Restore (pop from stack) the active ribbon tab.
        /// </summary>
        /// <param name="list"></param>
        public void UpdateWidgets(List<NWidgetChange> list)
        {
            // Working copy of the batch. The caller's list is left untouched, except that
            // ProcessCadSpecificChanges reads it in full before any filtering is done.
            List<NWidgetChange> diff = new List<NWidgetChange>();
            // processCadSpecificChanges (for CAD part when not loaded yet - should be at the very beginning)
            if (mainWindow.MainView.IsCadWindowView()) ProcessCadSpecificChanges(list);

            // adds to the diff list everything that is not in the dead list
            // viewTag - always exists - for gui changes - that governs if the change is a gui change
            foreach (var change in list)
                if (!mainWindow.GetDeadViews().Contains(change.ViewContainer) && change.IsTargetGUI()) diff.Add(change);

            //2. Store the ribbon tab 
            mainWindow.MainView.StoreCurrentRibbonTab();

            //3 Looks to see if there are any currently - closed - but visually - opened views that need to be visible
            diff = GetNewSections(diff);

            //4. Now updates the forms and add the new card Actions.
            UpdateForms(diff);
            // AddCards runs before ModifyWidgets and removes entries from diff in place. Changes
            // that fall under a card it has just created therefore never reach the generic
            // dispatch below. UpdateForms only moves focus, so swapping its order with AddCards
            // does not affect which changes survive.
            AddCards(diff);

            //5. Update
            ModifyWidgets(diff);

            // Pairs with StoreCurrentRibbonTab above. Any visibility or selection changes applied
            // in between can move the ribbon's selected tab, and this call puts back the tab that
            // was stored. If ModifyWidgets throws, this line is skipped and the stored tab is not
            // restored.
            mainWindow.MainView.RestoreCurrentRibbonTab();
        }

        /// <summary>
        /// Runs on the unfiltered list, so a toolbar selection on "maincoretoolbar" is forwarded to
        /// the external bridge even when its view is dead or the change is not marked for the GUI.
        /// The same change can still go through UpdateSelect later, which also selects the ribbon
        /// tab.
        /// </summary>
        public void ProcessCadSpecificChanges(List<NWidgetChange> list)
        {
            // All three conditions must hold: the view tag is exactly "maincoretoolbar", the
            // widget type is card, and the change type is setSelection. The change's Tag is passed
            // through as the new toolbar context.
            foreach (var change in list)
                if ("maincoretoolbar".Equals(change.ViewTag) && NWidgetChange.WidgetType.card.Equals(change.GetWidgetType()) && NWidgetChange.ChangeType.setSelection.Equals(change.GetChangeType()))
                    mainWindow.MainView.ExternalBridge.ToolBarContextChanged(change.Tag);
        }

        /// <summary>
        /// General process of widget modification.
        /// 
        /// </summary>
        /// <param name="list"></param>
        private void ModifyWidgets(List<NWidgetChange> list)
        {
            // Null means no perspective change arrived in this batch. If several
            // fullwindow_perspective changes arrive, the last one processed wins, because each one
            // overwrites this value.
            PerspectiveUtil.PerspectiveType? perspectiveFromServer = null;
            
            // Only records the request. The reset itself runs once, after all other changes in the
            // batch have been applied, and after any perspective switch.
            bool resetDesktop = false;
            // Only records the request. It is acted on after the loop, and only inside the
            // perspective block, so it has no effect in a batch that carries no
            // fullwindow_perspective change.
            bool shouldCloseVolatileViews = false;

            // The loop is index-based over a list that AddCards and GetNewSections have already
            // trimmed. Nothing in the loop adds to or removes from the list, so the count stays
            // fixed while it runs.
            for (int i = 0; i < list.Count; i++)
            {
                var change = list[i];
                
                // Window-level change types are tested first and by change type alone, whatever
                // the widget type. A "modified" change is read as the main window's visibility,
                // and any value other than exactly "True" hides it.
                if (NWidgetChange.ChangeType.modified.Equals(change.GetChangeType()))
                {
                    // handle view visibility change of windows
                    mainWindow.MainView.SetVisible(change.GetValue() == "True");
                }
                else if (NWidgetChange.ChangeType.title_changed.Equals(change.GetChangeType()))
                {
                    mainWindow.MainView.SetTitle(change.GetValue());
                }
                else if (NWidgetChange.ChangeType.desktop_icon_changed.Equals(change.GetChangeType()))
                {
                    mainWindow.MainView.SetIcon(change.GetValue());
                }
                else if (NWidgetChange.ChangeType.revertFactorySettings.Equals(change.GetChangeType()))
                {
                    // Hands the whole reset over to the main window. Changes later in the same
                    // batch are still applied afterwards, to whatever state the reset leaves
                    // behind.
                    this.mainWindow.RevertToFactorySettings();
                } else if (NWidgetChange.ChangeType.set_recorded_command.Equals(change.GetChangeType()))
                {
                    // Any value other than the exact string "True", including "true", turns
                    // recording off.
                    if (change.GetValue().Equals("True"))
                        mainWindow.MainView.SetIsRecordingCode(true);
                    else mainWindow.MainView.SetIsRecordingCode(false);
                }
                else
                {
                    // These two checks are not part of the else-if chain. A special-state change
                    // therefore still continues into the dispatch below and, unless a later branch
                    // matches it, reaches the logical-control lookup with its own path tag.
                    if (NWidgetChange.ChangeType.add_special_state.Equals(change.GetChangeType()))
                    {
                        mainWindow.SpecialStates.Add(change.Tag);
                    }
                    if (NWidgetChange.ChangeType.remove_special_state.Equals(change.GetChangeType()))
                    {
                        mainWindow.SpecialStates.Remove(change.Tag);
                    }

                    // Form-property changes are handled by widget type before the change-type
                    // branches below. A getwidget request opens the code editors, and every other
                    // change type goes to the form editor.
                    if (NWidgetChange.WidgetType.formproperty.Equals(change.GetWidgetType()))
                    {
                        if (change.GetChangeType() == NWidgetChange.ChangeType.getwidget)
                        {
                            // Hack: ideally update the code editors
                            MainWindowView view = mainWindow.MainView as MainWindowView;
                            // Only a MainWindowView can open the editors directly. Any other main
                            // view falls back to a WidgetDataCommand with an empty tag list and a
                            // null third argument.
                            if (view != null)
                                view.HandleOpenEditorsRequest();
                            else
                                mainWindow.CommandManager.Run(new WidgetDataCommand(this.mainWindow, new List<string>(), null));
                        }
                        else
                        {
                            // The whole change object is passed on, so the view manager decides
                            // which form-editor field it affects.
                            mainWindow.ViewManager.ApplyFormEditorChanges(change);
                        }                        
                    }
                    else if (NWidgetChange.ChangeType.client_command_code.Equals(change.GetChangeType()))
                    {
                        this.mainWindow.CodeEditorModel.ApplyChanges(change.MethodEditor);
                    }
                    else if (NWidgetChange.ChangeType.updateCodeEditor.Equals(change.GetChangeType()))
                    {
                        // The code editor model receives the view tag, the path tag and the raw
                        // value. No control is looked up here.
                        mainWindow.CodeEditorModel.ApplyCommand(change.ViewTag, change.PathTag, change.GetValue());
                    }
                    else if (NWidgetChange.ChangeType.fullwindow_perspective.Equals(change.GetChangeType()))
                    {
                        // The conversion result is only stored. Entering or leaving full-window
                        // mode is left until after the loop, so that view changes from the same
                        // batch are applied first.
                        perspectiveFromServer = PerspectiveUtil.String2Type(change.GetValue());
                    }
                    else if (NWidgetChange.ChangeType.resetDesktop.Equals(change.GetChangeType()))
                    {
                        resetDesktop = true;
                    }
                    else if (NWidgetChange.ChangeType.closeVolatileViews.Equals(change.GetChangeType()))
                    {
                        shouldCloseVolatileViews = true;
                    }
                    else if (NWidgetChange.WidgetType.top_level.Equals(change.GetWidgetType()))
                    {
                        // Top-level window changes only support cycling focus between views and
                        // activating the main window. Any other change type on a top_level widget
                        // is silently ignored.
                        switch (change.GetChangeType())
                        {
                            case NWidgetChange.ChangeType.cycle_tab_focus_forward:
                                mainWindow.MainView.CycleView(true);
                                break;
                            case NWidgetChange.ChangeType.cycle_tab_focus_backward:
                                mainWindow.MainView.CycleView(false);
                                break;
                            case NWidgetChange.ChangeType.activate:
                                mainWindow.MainView.Activate();
                                break;
                        }
                    }
                    else if (NWidgetChange.WidgetType.view.Equals(change.GetWidgetType()))
                    {
                        // A hide_view aimed at the "fullwindow" container is skipped completely.
                        // Every other combination enters the switch, including the other change
                        // types on "fullwindow".
                        if (!NWidgetChange.ChangeType.hide_view.Equals(change.GetChangeType())
                            || !"fullwindow".Equals(change.ViewContainer))
                            switch (change.GetChangeType())
                            {
                                case NWidgetChange.ChangeType.activate:
                                    mainWindow.MainView.ActivateView(change.ViewContainer,
                                        ViewUtil.ShowViewOperation.SHOW_AND_ACTIVATE, null);
                                    // When the container also belongs to a non-modal dialog, that
                                    // dialog window is activated too. NonModalWindows maps the
                                    // container tag to a key into Windows, so both dictionaries
                                    // must stay in step.
                                    if (mainWindow.DialogViewManager.NonModalWindows.ContainsKey(change.ViewContainer))
                                        mainWindow.DialogViewManager.Windows[mainWindow.DialogViewManager.NonModalWindows[change.ViewContainer]].Activate();
                                    break;
                                case NWidgetChange.ChangeType.show:
                                    mainWindow.MainView.ActivateView(change.ViewContainer,
                                        ViewUtil.ShowViewOperation.SHOW_ONLY, null);
                                    break;
                                case NWidgetChange.ChangeType.changeView:
                                    // Only closes the view when the main view is a CAD window view
                                    // and the container is exactly "fullwindow". In every other
                                    // case changeView does nothing here.
                                    if (mainWindow.MainView.IsCadWindowView() &&
                                        "fullwindow" == change.ViewContainer)
                                        mainWindow.MainView.CloseView(change.ViewContainer);
                                    break;
                                case NWidgetChange.ChangeType.killed:
                                case NWidgetChange.ChangeType.removed:
                                    // Killed and removed views release their canvases and any
                                    // embedded web browsers found in the view's main grid. The
                                    // view itself is closed only in the CAD case below.
                                    IDesktopView viewWidget = mainWindow.MainView.GetView(change.ViewContainer);
                                    if (viewWidget != null)
                                    {
                                        mainWindow.DisposeCanvases(viewWidget, change.ViewTag);
                                        Grid grid = viewWidget.GetMainGrid();
                                        if (grid != null)
                                            IxteTia.Controls.WidgetUtil.DisposeWebBrowsers(grid);
                                    }
                                    // In a CAD window view, only containers whose tag starts with
                                    // "window" are closed when they are killed or removed. Other
                                    // containers keep their (now disposed) content.
                                    if (mainWindow.MainView.IsCadWindowView() && change.ViewContainer.StartsWith("window"))
                                    {
                                        mainWindow.MainView.CloseView(change.ViewContainer);                                        
                                    }
                                    break;
                                case NWidgetChange.ChangeType.hide_view:
                                    // The "dialog" container hides the dialog by its view tag. A
                                    // non-modal container closes its own window. Everything else
                                    // is closed as a docked view.
                                    if ("dialog".Equals(change.ViewContainer))
                                    {
                                        mainWindow.DialogViewManager.HideDialogViewWindow(change.ViewTag);
                                    }else if (mainWindow.DialogViewManager.IsNonModalContainer(change.ViewContainer))
                                    {
                                        mainWindow.DialogViewManager.CloseNonModalWindow(change.ViewContainer);
                                    }
                                    else mainWindow.MainView.CloseView(change.ViewContainer);
                                    break;
                                case NWidgetChange.ChangeType.icon_changed:
                                    IDesktopView viewWidget2 = mainWindow.MainView.GetView(change.ViewContainer);
                                    if (viewWidget2 != null)
                                        viewWidget2.SetIcon(change.GetValue());
                                    break;
                                case NWidgetChange.ChangeType.change_container:
                                    // Here ViewTag names the view being moved and the change's
                                    // value names the target, not ViewContainer.
                                    mainWindow.MainView.MoveViewToView(change.ViewTag, change.GetValue());
                                    break;
                                case NWidgetChange.ChangeType.text_changed:
                                    IDesktopView titleView = mainWindow.MainView.GetView(change.ViewContainer);
                                    if (titleView != null)
                                        titleView.SetTitle(change.GetValue());
                                    break;
                                case NWidgetChange.ChangeType.setFocus:
                                    IDesktopView focusView = mainWindow.MainView.GetView(change.ViewContainer);
                                    if (focusView != null)
                                        focusView.SetFocus();
                                    break;
                                case NWidgetChange.ChangeType.openView:
                                    // Opening goes through the command manager as an open/close
                                    // command. It lists this view tag to open and an empty array
                                    // of views to close.
                                    mainWindow.CommandManager.Run(new OpenCloseViewCommand(mainWindow, new string[] { change.ViewTag }, new string[0]));
                                    break;
                                case NWidgetChange.ChangeType.stackViews:
                                    mainWindow.MainView.StackViews(change.ViewTag);
                                    break;
                                case NWidgetChange.ChangeType.tileHorizontal:
                                    // The second argument selects the direction: false tiles
                                    // horizontally and true, in the next case, tiles vertically.
                                    mainWindow.MainView.TileView(change.ViewTag, false);
                                    break;
                                case NWidgetChange.ChangeType.tileVertical:
                                    mainWindow.MainView.TileView(change.ViewTag, true);
                                    break;
                            }
                    }
                    else
                    {
                        // find the Widget in the current hashtable
                        FrameworkElement control = null;
                        // to support button group, merge button inside the card
                        if (change.GetWidgetType() == NWidgetChange.WidgetType.button && change.ValueArray.Count() > 2 && change.ValueArray[2] != null && NAction.GetContextType(change.ValueArray[1]) == NAction.ActionContextType.mergeLogicalcontrol)
                        {
                            // Button groups merged into a card are found in two steps.
                            // ValueArray[1] carries the action context type, ValueArray[2] the
                            // path of the containing card, and the button is then searched inside
                            // that card by the widget name taken from PathTag. If the card is not
                            // found, control stays null and the change is dropped.
                            FrameworkElement dialogPaneCard = this.mainWindow.ViewManager.GetLogicalControl(change.ValueArray[2], change.ViewTag, change.ViewContainer);
                            if (dialogPaneCard != null)
                            {
                                control = WidgetUtil.FindLogicalNode(dialogPaneCard, WidgetUtil.GetWidgetName(change.PathTag)); 
                            }
                        }
                        else
                        {

                            // The usual lookup uses path, view and container tags together. A null
                            // result means the widget is not currently built, and the change is
                            // then ignored without any error.
                            control = this.mainWindow.ViewManager.GetLogicalControl(change.PathTag, change.ViewTag, change.ViewContainer);
                        }  
                        
                        // Every control reaching this point must carry a WidgetPath in its Tag,
                        // because the mute flag below is set through that cast.
                        if (control != null)
                        {
                            string value = change.GetValue();

                            // This is the only global flag that determines whether the spurious events given by the control are recorded on the server or not. 
                            // SetValue, for example, will record a SetValue command, even if the call was spurious.
                            ((WidgetPath)control.Tag).IsMute = true;
                            // The finally block clears IsMute even when a handler throws, so the
                            // control does not stay muted and later user edits are still recorded.
                            try
                            {
                                switch (change.GetChangeType())
                                {
                                    case NWidgetChange.ChangeType.setSelectableValues:
                                    case NWidgetChange.ChangeType.set_export_items:
                                        UpdateListItems(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.background_changed:
                                        UpdateBackground(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.background_image_changed:
                                        UpdateBackgroundImage(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.set_editable_state:
                                        // Read-only state is derived from the exact string "True".
                                        // Every other value makes the widget read-only.
                                        bool editable = value.Equals("True");
                                        SetWidgetEditable(control, editable);
                                        break;
                                    case NWidgetChange.ChangeType.set_enable_state:
                                        bool enable = value.Equals("True");
                                        var widgetControl = control;
                                        // The ribbon tab enable map is updated for every control,
                                        // before the branch below picks how the enable state is
                                        // actually applied.
                                        mainWindow.UpdateRibbonTabEnableMap(widgetControl, enable);
                                        // Quick-access menu items are recognised by name prefix:
                                        // the quickaccessmenubutton context name followed by
                                        // "quickmenu". Their enable state is routed through the
                                        // main view, and the control's own IsEnabled is left
                                        // alone.
                                        if (widgetControl.Name != null && widgetControl.Name.StartsWith(NAction.ActionContextType.quickaccessmenubutton.ToString() + "quickmenu"))
                                        {
                                            mainWindow.MainView.SetQuickAccessMenuItemEnable(widgetControl, enable);
                                        } else
                                        {
                                            // A TextBox hosted inside an ExpressionCompletionBox
                                            // is enabled or disabled through that wrapper, so the
                                            // whole composite changes state together. The attached
                                            // property records the state on the same element.
                                            if (widgetControl is TextBox)
                                            {
                                                var expCompBox = WidgetUtil.GetParentOfType<ExpressionCompletionBox>(widgetControl);
                                                if(expCompBox != null)
                                                {
                                                    widgetControl = expCompBox;
                                                }
                                            }
                                            widgetControl.IsEnabled = enable;
                                            AttachedProperties.SetWidgetSetEnabledState(widgetControl, enable);
                                        }
                                        break;
                                    case NWidgetChange.ChangeType.requestinput:
                                        // Input is requested by activating the target view with
                                        // the control to focus, unless that view is already active
                                        // or the container is "dialog". In those two cases focus
                                        // is set directly.
                                        if (!mainWindow.MainView.GetActiveView().Equals(change.ViewContainer) &&
                                            !"dialog".Equals(change.ViewContainer))
                                            mainWindow.MainView.ActivateView(change.ViewContainer,
                                                ViewUtil.ShowViewOperation.SHOW_AND_ACTIVATE, control);
                                        else
                                            mainWindow.SetFocus(control);
                                        // For tables, ValueIntArray must hold at least two
                                        // entries: the row and the column where editing starts.
                                        // The control must actually be a Table here, because a
                                        // direct cast is used.
                                        if (change.GetWidgetType() == NWidgetChange.WidgetType.table)
                                        {
                                            Table table = (Table) control;
                                            table.StartEditing(change.ValueIntArray[0], change.ValueIntArray[1]);
                                        }
                                        break;
                                    case NWidgetChange.ChangeType.set_font:
                                        UpdateFont(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.set_foreground:
                                        UpdateForeground(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.icon_changed:
                                        UpdateIcon(control, value, change.ValueIcon);
                                        break;
                                    case NWidgetChange.ChangeType.lineWrap:
                                        UpdateLineWrap(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.maxChars:
                                        UpdateMaxChars(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.menu:
                                        UpdateMenu(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.postAction:
                                        UpdatePrecisionFormat(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.set_containing_checkbox_text:
                                        UpdateCheckBorderText(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.text_changed:
                                        UpdateText(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.setTextAlignment:
                                        AlignText(change, control);
                                        break;
                                    //update error&warning region
                                    case NWidgetChange.ChangeType.setLogMessages:
                                        UpdateCodeAreaSetErrors(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.removeErrors:
                                    case NWidgetChange.ChangeType.removeWarnings:
                                        UpdateRefresh(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.addText:
                                        UpdateAppendText(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.insertText:
                                        // The three insert variants differ only in the two flags.
                                        // insertAlways is used only by tables, and returnValue
                                        // sends the resulting text back as a widget change.
                                        UpdateInsertText(change, control, this.mainWindow, false, false);
                                        break;
                                    case NWidgetChange.ChangeType.insertTextAlways:
                                        UpdateInsertText(change, control, this.mainWindow, true, false);
                                        break;
                                    case NWidgetChange.ChangeType.insertTextAndReturn:
                                        UpdateInsertText(change, control, this.mainWindow, false, true);
                                        break;
                                    case NWidgetChange.ChangeType.encloseText:
                                        UpdateEncloseText(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.toolbarcontextchanged:
                                        UpdateToolBar(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.tooltip:
                                        UpdateToolTip(control, value);
                                        break;
                                    case NWidgetChange.ChangeType.visibility:
                                    case NWidgetChange.ChangeType.set_visible:
                                    case NWidgetChange.ChangeType.hide:
                                        // visibility, set_visible and hide share one path. The
                                        // value "True" shows the widget. Otherwise hide uses
                                        // Hidden, which keeps its layout space, while the other
                                        // two use Collapsed.
                                        bool visibleValue = value.Equals("True");
                                        var visibiltyControl = control;
                                        // As with the enable state, a TextBox inside an
                                        // ExpressionCompletionBox is shown or hidden through its
                                        // wrapper. The later type checks still test the original
                                        // control.
                                        if (visibiltyControl is TextBox)
                                        {
                                            var expCompBox = WidgetUtil.GetParentOfType<ExpressionCompletionBox>(visibiltyControl);
                                            if (expCompBox != null)
                                            {
                                                visibiltyControl = expCompBox;
                                            }
                                        }

                                        if (visibleValue)
                                        {
                                            // A contextual ribbon tab that is about to become
                                            // visible in an expanded ribbon allows the next
                                            // contextual tab switch. A tab that is already
                                            // visible, or a minimized ribbon, does not trigger
                                            // this.
                                            if(visibiltyControl is CsRibbonTab && ((CsRibbonTab)visibiltyControl).IsContextualTab
                                                && !((Ribbon) visibiltyControl.Parent).IsMinimized && visibiltyControl.Visibility != Visibility.Visible)
                                            {
                                                mainWindow.MainView.AllowNextContextualTabSwitch();
                                            }
                                            // The actual visibility change happens after the
                                            // contextual-tab check, because that check compares
                                            // against the previous Visibility.
                                            visibiltyControl.Visibility = Visibility.Visible;
                                            if (control is CsRibbonTab)
                                            {
                                                CsRibbonTab t = control as CsRibbonTab;
                                                if (t.Parent is Ribbon)
                                                {
                                                    Ribbon r = t.Parent as Ribbon;
                                                    // Counts the ribbon items that are visible and,
                                                    // among them, those that are enabled, so the newly
                                                    // shown tab can be selected when it is the only
                                                    // sensible choice.
                                                    int visCount = 0;
                                                    int enabledCount = 0;
                                                    for (int idx = 0; idx < r.Items.Count; idx++)
                                                    {
                                                        if (r.Items[idx] is FrameworkElement && ((FrameworkElement)r.Items[idx]).Visibility == Visibility.Visible)
                                                        {
                                                            visCount++;
                                                            if (((FrameworkElement)r.Items[idx]).IsEnabled)
                                                            {
                                                                enabledCount++;
                                                            }
                                                        }
                                                    }
                                                    // The shown tab is selected when it is the only
                                                    // visible tab, or when it is enabled and exactly one
                                                    // visible tab is enabled. For example, with three
                                                    // visible tabs where only this one is enabled, it
                                                    // gets selected.
                                                    if (visCount == 1 || (enabledCount == 1 && control.IsEnabled))
                                                    {
                                                        r.SelectedItem = control;
                                                    }
                                                }
                                            }
                                            else if (control is BorderPanel)
                                            {
                                                // For bordered panels, the inner content is made
                                                // visible as well, not just the frame.
                                                BorderPanel borderPanel = control as BorderPanel;
                                                if (borderPanel.PanelContent != null && borderPanel.PanelContent is UIElement)
                                                {
                                                    (borderPanel.PanelContent as UIElement).Visibility = Visibility.Visible;
                                                }
                                            }
                                            else if (control is UntitledBorderPanel)
                                            {
                                                UntitledBorderPanel borderPanel = control as UntitledBorderPanel;
                                                if (borderPanel.PanelBorder.Child != null && borderPanel.PanelBorder.Child != null)
                                                {
                                                    borderPanel.PanelBorder.Child.Visibility = Visibility.Visible;
                                                }
                                            }


                                        }
                                        else
                                        {
                                            // Only the resolved wrapper (or the control itself) is
                                            // hidden. Inner panel content keeps whatever
                                            // visibility it had, so showing the panel again later
                                            // also re-shows that content explicitly.
                                            visibiltyControl.Visibility = change.GetChangeType() == NWidgetChange.ChangeType.hide
                                                ? Visibility.Hidden
                                                : Visibility.Collapsed;
                                        }
                                        break;
                                    case NWidgetChange.ChangeType.set_value:
                                        UpdateValue(change, control, value);
                                        break;
                                    case NWidgetChange.ChangeType.scrollToEnd:
                                        UpdateScrollToEnd(control);
                                        break;
                                    case NWidgetChange.ChangeType.setSelection:
                                        UpdateSelect(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.sliderSetMax:
                                        UpdateSliderLimit(change, control, true);
                                        break;
                                    case NWidgetChange.ChangeType.sliderSetMin:
                                        UpdateSliderLimit(change, control, false);
                                        break;
                                    case NWidgetChange.ChangeType.sortbyindex:
                                        UpdateSorting(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.select_tabpane_tab:
                                        // The dialog-container flag is passed on so that the tab
                                        // content is built for a dialog rather than a docked view.
                                        UpdateTab(change,control,this.mainWindow.ViewManager.IsDialogContainer(change.ViewContainer));
                                        break;
                                    case NWidgetChange.ChangeType.set_title:
                                        UpdateTitle(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.settoolitems:
                                        UpdateToolItems(change, control, this.mainWindow.ViewManager.IsDialogContainer(change.ViewContainer));
                                        break;
                                    case NWidgetChange.ChangeType.setTreeSelection:
                                        UpdateTreeDelta(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.setTableContent:
                                        UpdateTableDelta(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.addRow:
                                        AddRow(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.setRow:
                                        SetRow(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.removeRow:
                                        RemoveRow(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.scrollToRow:
                                        ScrollToRow(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.addColumns:
                                        AddColumns(change, control);
                                        break;
                                    case NWidgetChange.ChangeType.navigateToUrl:
                                        // Browser changes accept either a WebBrowser or a panel
                                        // whose first child is one; see UnWrapBrowserWidget.
                                        BrowserUtil.NavigateToURI(UnWrapBrowserWidget(control), value);
                                        break;
                                    case NWidgetChange.ChangeType.setHtmlFile:                                      
                                        UnWrapBrowserWidget(control).Navigate(value);                                           
                                        break;
                                    case NWidgetChange.ChangeType.setHtml:
                                        BrowserUtil.NavigateToStringSafe(UnWrapBrowserWidget(control), value);
                                        break;
                                    case NWidgetChange.ChangeType.navigateBack:
                                        if (UnWrapBrowserWidget(control).CanGoBack) UnWrapBrowserWidget(control).GoBack();
                                        break;
                                    case NWidgetChange.ChangeType.navigateForward:
                                        if (UnWrapBrowserWidget(control).CanGoForward) UnWrapBrowserWidget(control).GoForward();
                                        break;
                                    case NWidgetChange.ChangeType.cookieAction:                                        
                                        // Cookies are set from the whole value array. The resolved
                                        // control is not used, although it still had to be found
                                        // for this case to run.
                                        global::Util.CommonBrowserUtil.setCookie(change.ValueArray);                                        
                                        break;
                                    case NWidgetChange.ChangeType.setUrl:
                                        ((CsHyperlink)control).URL = change.GetValue();
                                        break;
                                }
                            }
                            finally
                            {
                                ((WidgetPath)control.Tag).IsMute = false;
                            }
                        }
                    }                    
                }

            } // end for the changes

            // Perspective changes run once after all other changes, using the last value that was
            // collected.
            if (perspectiveFromServer != null)
            {
                PerspectiveUtil.PerspectiveType curPerspective = PerspectiveUtil.PerspectiveType.defaultPerspective;
                if (this.mainWindow.MainView.GetPerspective() != null) curPerspective = this.mainWindow.MainView.GetPerspective().Value;
                // Full-window mode has dedicated enter and leave paths. A plain SetPerspective is
                // used only when neither the requested nor the current perspective is fullwindow.
                // With no current perspective, defaultPerspective is assumed.
                if(perspectiveFromServer == PerspectiveUtil.PerspectiveType.fullwindow)
                {
                    this.mainWindow.EnterFullWindowMode();
                }
                else if (curPerspective == PerspectiveUtil.PerspectiveType.fullwindow)
                {
                    this.mainWindow.LeaveFullWindowMode(perspectiveFromServer);
                } else
                {
                    this.mainWindow.MainView.SetPerspective(perspectiveFromServer);
                }
                // Volatile views are closed only together with a perspective change from the same
                // batch.
                if (shouldCloseVolatileViews)
                {
                    this.closeTemporaryViews();
                }
            }

            // The desktop reset is the last step of the batch, after any perspective switch.
            if (resetDesktop)
            {
                mainWindow.MainView.ResetDesktop();
            }
        }

        private void UpdateLineWrap(NWidgetChange change, FrameworkElement control)
        {
            // Only TextArea controls are affected. Any other control type ignores the change.
            bool lineWrap = change.GetValue().Equals("True");
            TextArea textArea = control as TextArea;
            if (textArea != null)
            {
                TextBox textField = textArea.TextAreaBox;
                textField.TextWrapping = lineWrap ? TextWrapping.Wrap : TextWrapping.NoWrap;
            }
        }

        private void SetWidgetEditable(FrameworkElement control, bool editable)
        {
            // Either a plain TextBox or a NonGrowingTextBox, whose inner TextField receives the
            // read-only flag.
            if (control is TextBox || control is NonGrowingTextBox)
            {
                TextBox textField = control as TextBox;
                if (textField == null)
                {
                    NonGrowingTextBox ngtb = control as NonGrowingTextBox;
                    if (ngtb != null) textField = ngtb.TextField;
                }

                // After a text box's read-only state changes, its parent's layout is refreshed.
                // This requires the control's parent to be a FrameworkElement.
                if (textField != null)
                {
                    textField.IsReadOnly = !editable;
                    ((FrameworkElement)control.Parent).UpdateLayout();
                }
            }
            else if (control is TextArea)
            {
                // For a TextArea, the inner TextAreaBox is switched. The caret-visibility and undo
                // settings are read from the read-only properties after the assignment.
                TextArea textArea = control as TextArea;
                TextBox textField = textArea.TextAreaBox;
                textField.IsReadOnly = !editable;
                textField.IsReadOnlyCaretVisible = textArea.IsReadOnly;
                textField.IsUndoEnabled = textField.IsReadOnly;
            }
        }

        private static WebBrowser UnWrapBrowserWidget(FrameworkElement control)
        {
            // A browser widget is either the WebBrowser itself or a Panel whose first child is the
            // WebBrowser. Anything else fails at the cast.
            WebBrowser webBrowser = control as WebBrowser;
            if (webBrowser == null) webBrowser = (WebBrowser)((Panel)control).Children[0];
            return webBrowser;
        }

        private void UpdateRefresh(NWidgetChange change, FrameworkElement control)
        {
            // Both change types act on an ExpressionTreeFilterView: removing errors rebuilds its
            // menu with UpdateMenu, and removing warnings calls RefreshMenu.
            switch (change.GetChangeType())
            {
                case NWidgetChange.ChangeType.removeErrors:
                    ((ExpressionTreeFilterView) control).UpdateMenu();
                    break;
                case NWidgetChange.ChangeType.removeWarnings:
                    ((ExpressionTreeFilterView) control).RefreshMenu();
                    break;
            }          
        }

        private void closeTemporaryViews()
        {
            // Collects the temporary view names of every perspective definition into one set, so
            // that a name shared by several perspectives is closed only once.
            var temporaryViews = new HashSet<String>();
            foreach (var perspectiveDefinition in mainWindow.MainView.GetPerspectiveDefinitionContainer().PerspectiveDefinition.Values)
            {
                temporaryViews.UnionWith(perspectiveDefinition.TemporaryViews.Keys);
            }

            //hardcoded
            //ignore testrunner
            temporaryViews.Remove("testrunner");


            // Every open view container whose tag starts with a temporary view name is closed,
            // apart from "testrunner", which has been removed from the set.
            foreach (var view in temporaryViews)
            {
                foreach (var viewContainer in mainWindow.MainView.GetViewsStartingWith(view))
                {
                    mainWindow.MainView.CloseView(viewContainer.GetViewContainerTag());
                }
            }
        }
        
        private void UpdateTab(
            NWidgetChange change,
            FrameworkElement control,
            bool inDialogBox)
        {
            // Adds a tab to the pane through a converter bound to the view, container, view tag
            // and dialog flag taken from the change. The control must be a TabPane.
            TabPane tabPane = (TabPane)control;
            NWidgetToWpf cWidget = new NWidgetToWpf(mainWindow, mainWindow.MainView.GetView(change.ViewContainer), change.ViewContainer, change.ViewTag, inDialogBox);
            cWidget.AddTabToTabbedPane(tabPane, change.Tab);
        }

        private void UpdateTitle(NWidgetChange change, FrameworkElement control)
        {
            switch (change.GetWidgetType())
            {
                case NWidgetChange.WidgetType.tab:
                    // Renames every tab whose WidgetTag equals ValueArray[0] to ValueArray[1], but
                    // only when the header is a TextBlock.
                    TabPane tabPane = (TabPane)control;
                    foreach (TabItem tabItem in tabPane.Items)
                    {
                        if (((WidgetPath)tabItem.Tag).WidgetTag == change.ValueArray[0])
                        {
                            if (tabItem.Header is TextBlock)
                                ((TextBlock)tabItem.Header).Text = change.ValueArray[1];
                        }
                    }
                    break;
                case NWidgetChange.WidgetType.card:
                    if (control is BorderPanel)
                    {
                        // Underscores are doubled before the value is set on the panel label, so
                        // "a_b" becomes "a__b". An empty value is passed through unchanged.
                        String value = change.GetValue();
                        if (value.Length > 0)
                            value = value.Replace("_", "__");
                        ((BorderPanel)control).LabelContent = value;
                    }
                    break;
                case NWidgetChange.WidgetType.section:
                    Section section = control as Section;
                    if (section != null)
                        section.SectionLabel.Text = change.GetValue();
                    break;

            }
        }

        private static void UpdateTableDelta(NWidgetChange change, FrameworkElement control)
        {
            // The grid is muted while the model applies the deltas, and unmuted in finally even
            // when applying fails.
            Table table = (Table)control;
            TableModel model = (TableModel)table.DataContext;
            table.TableGrid.IsMute = true;
            try
            {
                model.ApplyChanges(table, change.TableDeltas);
            } finally
            {
                table.TableGrid.IsMute = false;
            }
        }
        private static void UpdateTreeDelta(NWidgetChange change, FrameworkElement control)
        {
            // Tree changes are applied to the view model in the control's DataContext, not to the
            // visual tree.
            MultiTreeView panel = (MultiTreeView)control;
            MultiTreeViewModel multiTreeViewModel = (MultiTreeViewModel)panel.DataContext;
            multiTreeViewModel.ApplyChanges(change.TreeChange);
        }

        private static void UpdateToolBar(NWidgetChange change, FrameworkElement control)
        {
            // Shows only the SimpleToolBar whose Name equals the widget name derived from the
            // value, and collapses every other SimpleToolBar. Children of other types are left as
            // they are.
            StackPanel panel = (StackPanel)control;
            foreach (UIElement c in panel.Children)
            {
                SimpleToolBar st = c as SimpleToolBar;
                if (st != null)
                {
                    if (st.Name == WidgetUtil.GetWidgetName(change.GetValue()))
                        st.Visibility = Visibility.Visible;
                    else
                        st.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void UpdateToolItems(NWidgetChange change, FrameworkElement control, bool inDialogBox)
        {
            NMenu menu = change.Toolbar;
            // The ribbon's quick access toolbar is rebuilt by the main view. Any other control
            // must be a SimpleToolBar, which is refilled from the NMenu.
            if (control is RibbonQuickAccessToolBar)
            {
                mainWindow.MainView.UpdateRibbonQuickAccessToolbar(menu);
            }
            else
            {
                SimpleToolBar toolbar = (SimpleToolBar)control;
                NWidgetToWpf cWidget = new NWidgetToWpf(mainWindow, null, change.ViewContainer, change.ViewTag, inDialogBox);
                cWidget.FillToolbar(toolbar, menu);
            }
        }

        private void UpdateSelect(NWidgetChange change, FrameworkElement control)
        {
            switch (change.GetWidgetType())
            {
                case NWidgetChange.WidgetType.tab:
                    // Selects the tab whose PathTag equals the value. The server flag is raised
                    // only when the selection actually changes, just before SelectedItem is
                    // assigned.
                    TabPane tabPane = control as TabPane;
                    if (tabPane != null)
                    {
                        foreach (TabItem tabItem in tabPane.Items)
                        {
                            if (((WidgetPath)tabItem.Tag).PathTag == change.GetValue() && tabPane.SelectedItem != tabItem)
                            {
                                tabPane.ProcessingChangeFromServer = true;
                                tabPane.SelectedItem = tabItem; // mapping to the card
                            }
                        }
                    }
                    break;
                case NWidgetChange.WidgetType.tree:
                    MultiTreeView panel = (MultiTreeView)control;
                    MultiTreeViewModel multiTreeViewModel = (MultiTreeViewModel)panel.DataContext;
                    // Tree selection is handed to the view model as the raw value array.
                    multiTreeViewModel.SetSelectionFromServer(change.ValueArray);
                    break;
                case NWidgetChange.WidgetType.button:
                    if (control is ToolBarButton)
                    {
                        ToolBarButton button = control as ToolBarButton;
                        button.IsChecked = change.GetValue().Equals("True");
                    }
                    else if (control is RibbonToggleButton)
                    {
                        RibbonToggleButton button = control as RibbonToggleButton;
                        button.IsChecked = change.GetValue().Equals("True");
                    }
                    else if (control is RibbonSplitButton)
                    {
                        RibbonSplitButton button = control as RibbonSplitButton;
                        button.IsChecked = change.GetValue().Equals("True");
                    }
                    else if (control is MenuItem)
                    {
                        MenuItem button = control as MenuItem;
                        button.IsChecked = change.GetValue().Equals("True");
                    }
                    break;
                case NWidgetChange.WidgetType.card:

                    // hack to select both corecommandbar and coreactioncommandbar. To be checked later
                    if ("maincoretoolbar" == change.ViewTag)
                    {
                        // A card selection on "maincoretoolbar" selects the ribbon tab named by
                        // the change's Tag. Card selections in other views do nothing here.
                        mainWindow.MainView.SelectRibbonTab(change.Tag);
                    }
                    break;
            }
        }

        private static void UpdateSliderLimit(NWidgetChange change, FrameworkElement control, bool isMax)
        {
            // Minimum and maximum come from ValueInt. Only the limit named by isMax changes.
            Slider slider = control as Slider;
            if (control != null)
            {
                if (isMax)
                {
                    slider.Maximum = change.ValueInt;
                }
                else
                {
                    slider.Minimum = change.ValueInt;
                }

                // Ticks are placed at every whole number strictly between the limits. For example,
                // Minimum 0 and Maximum 5 give ticks 1, 2, 3 and 4.
                DoubleCollection ticks = new DoubleCollection();
                for (var j = slider.Minimum + 1; j < slider.Maximum; j++)
                {
                    ticks.Add(j);
                }
                slider.Ticks = ticks;
            }
        }

        private static void UpdateSorting(NWidgetChange change, FrameworkElement control)
        {
            // Non-table controls ignore the change. Otherwise the column index in ValueInt becomes
            // the sorted column.
            Table table = control as Table;
            if (table != null)
            {
                table.SetSortedColumn(change.ValueInt);
            }
        }

        public static void UpdateToolTip(FrameworkElement control, string value)
        {
            // An existing ToolTip object is reused, so only its content or title changes. A
            // tooltip that is not a ToolTip instance, such as a plain string, is replaced.
            ToolTip toolTip = control.ToolTip as ToolTip;
            if (toolTip == null)
            {
                toolTip = new ToolTip();
                control.ToolTip = toolTip;
            }

            // If the tool tip is the same as the text of the button, then don't show the tool tip. This prevents things from being doubled up visually.
            var toolBarButton = control as ToolBarButton;
            // A toolbar button already showing its text (no icon, or forced text) gets a null
            // tooltip when the tooltip equals that text.
            if (toolBarButton != null)
                if (toolBarButton.Icon == null || toolBarButton.ForceText)
                    if (string.Equals(value, toolBarButton.Text))
                        value = null;

            // A ribbon tooltip displays Title instead of Content.
            if (toolTip is RibbonToolTip)
            {
                ((RibbonToolTip)toolTip).Title = value;
            } else
            {
                toolTip.Content = value;
            }
            // Tooltips are set to show on disabled controls as well, so a greyed-out widget still
            // explains itself.
            ToolTipService.SetShowOnDisabled(control, true);
        }

        private static void UpdateCodeAreaSetErrors(NWidgetChange change, FrameworkElement control)
        {
            ((ICodeArea)control).SetErrors(change.ValueMatrix);
        }

        private static void UpdateText(NWidgetChange change, FrameworkElement control)
        {
            // The type checks run from specific to general. Several ribbon classes derive from the
            // general WPF types tested later, for example RibbonButton from Button, so moving a
            // general check upward would send ribbon controls to the wrong property.
            if (control is ToolBarButton)
            {
                ToolBarButton tmp = (ToolBarButton)control;
                // A menu-type toolbar button also gets the text as its tooltip.
                if (tmp.ButtonType == ToolBarButton.Type.Menu)
                {
                    UpdateToolTip(tmp, change.GetValue());
                }

                // Visible text is only replaced when the button has no icon or forces text.
                // HiddenText always keeps the latest value so UpdateIcon can restore it when the
                // icon is removed.
                if (tmp.Icon == null || tmp.ForceText)
                    tmp.Text = change.GetValue();

                tmp.HiddenText = change.GetValue();
            }
            else if (control is RibbonApplicationMenuItem)
            {
                if (((RibbonApplicationMenuItem)control).Header is TextBlock)
                    ((TextBlock)((RibbonApplicationMenuItem)control).Header).Text = change.GetValue();
                else ((RibbonApplicationMenuItem)control).Header = change.GetValue();
            }
            else if (control is RibbonMenuButton)
            {
                ((RibbonMenuButton)control).Label = change.GetValue();
            }
            else if (control is RibbonToggleButton)
            {
                ((RibbonToggleButton)control).Label = change.GetValue();
            }
            else if (control is RibbonGroup)
            {
                ((RibbonGroup)control).Header = change.GetValue();
            }
            else if (control is CsRibbonTab)
            {
                ((CsRibbonTab)control).Header = change.GetValue();
            }

            else if (control is RibbonToolBarButton)
            {
                RibbonToolBarButton tmp = (RibbonToolBarButton)control;
                tmp.Text = change.GetValue();
            }
            else if (control is MenuItem)
            {
                MenuItem menu_item = (MenuItem)control;
                menu_item.Header = change.GetValue();
            }
            else if (control is RibbonButton)
            {
                RibbonButton b = (RibbonButton)control;
                b.Label = change.GetValue();
            }
            else if (control is ButtonBase)
            {
                ButtonBase b = (ButtonBase)control;
                b.Content = change.GetValue();
            }
            else if (control is CsHyperlink)
            {
                CsHyperlink h = control as CsHyperlink;
                h.LinkText = change.GetValue();
            }
            else if (control is TextBlock)
            {
                TextBlock t = (TextBlock)control;
                t.Text = change.GetValue();
            }
            else if (control is Divider)
            {
                Divider d = (Divider)control;
                d.Text = change.GetValue();
            }

            else if (control is EquationLabel)
            {
                EquationLabel el = control as EquationLabel;
                el.Equation = change.GetValue();
            }
        }

        private static void AlignText(NWidgetChange change, FrameworkElement control)
        {
            // The integer alignment code is mapped by TextAlignmentHelper. TextArea gets it on its
            // inner box, and other controls are ignored.
            if (control is TextBox)
            {
                ((TextBox)control).TextAlignment = TextAlignmentHelper.getAlignment(change.ValueInt);
            }
            else if (control is TextArea)
            {
                TextArea area = (TextArea)control;
                TextBox box = area.TextAreaBox;
                box.TextAlignment = TextAlignmentHelper.getAlignment(change.ValueInt);
            }
        }

        private static void UpdateCheckBorderText(NWidgetChange change, FrameworkElement control)
        {
            // Only a CheckBorderPanel takes the change. Its checkbox content becomes the value.
            CheckBorderPanel checkBorderPanel = control as CheckBorderPanel;
            if (checkBorderPanel != null)
            {
                checkBorderPanel.CheckBoxContent = change.GetValue();
            }
        }

        private static void UpdateAppendText(NWidgetChange change, FrameworkElement control)
        {
            // The timing is logged whether or not the control is a TextArea.
            TimerGroup timer = new TimerGroup("UpdateAppendText");
            TextArea area = control as TextArea;
            if (area != null)
            {
                TextBox textField = area.TextAreaBox;

                // A positive MaxCharacters limits the text. Zero or less means no limit, and the
                // text is appended as it is.
                int maxChars = area.MaxCharacters;
                string deltaText = change.GetValue();
                if (maxChars > 0)
                {
                    // A delta longer than the limit replaces the whole text with its tail. For
                    // maxChars 100 and a 150-character delta, Substring(49) keeps the last 101
                    // characters and the box is cleared.
                    if (deltaText.Count() > maxChars)
                    {
                        deltaText = deltaText.Substring(deltaText.Count() - maxChars - 1);
                        area.TextAreaBox.Text = "";
                    }
                    else
                    {
                        // Otherwise the existing text is trimmed only when it already exceeds the
                        // limit, and that trim happens before the append.
                        int origTextLength = area.TextAreaBox.Text.Count();
                        if (origTextLength > maxChars)
                        {
                            // Cuts a tenth of the limit plus the delta length from the front.
                            // Example: limit 100, existing 120, delta 5 gives 10 + 5 = 15
                            // characters removed. If that would cut everything, only a tenth of
                            // the limit (10) is removed.
                            int deltaLen = (int)(0.1 * maxChars) + deltaText.Count();
                            if (deltaLen >= origTextLength) deltaLen = (int)(maxChars * 0.1);
                            var origText = area.TextAreaBox.Text;
                            area.TextAreaBox.Text = origText.Substring(deltaLen);
                        }
                    }
                }
                // Read-only areas are appended to without taking focus. Editable ones are focused,
                // appended to, and have the caret moved to the end.
                if (area.IsReadOnly)
                {
                    timer.Description = "ReadOnly";
                    area.TextAreaBox.AppendText(deltaText);
                    timer.Description += ", DeltaLen=" + deltaText.Length;
                }
                else
                {
                    // Focusing first and moving SelectionStart to the text length puts the caret
                    // after the new text.
                    textField.Focus();
                    textField.AppendText(deltaText);
                    textField.SelectionStart = textField.Text.Length;
                    timer.Description = "DeltaLen=" + deltaText.Length;
                }

                // necessary for keeping the same value as on the server
                area.PreviousValue = area.TextAreaBox.Text;
            }
            // The timer output is appended to the shared timing log with a newline separator.
            timer.Stop();
            TimerUtil.GetInstance().UpdateLog(timer, "\n");
        }

        private static void UpdateMaxChars(NWidgetChange change, FrameworkElement control)
        {
            TextArea textArea = control as TextArea;
            if (textArea != null)
            {
                // Only a TextArea stores the limit. UpdateAppendText reads it on later appends,
                // and existing text is not trimmed here.
                textArea.MaxCharacters = change.ValueInt;
            }
        }

        private static void UpdateInsertText(NWidgetChange change, FrameworkElement control, MainWindow mainWindow, bool insertAlways, bool returnValue)
        {
            // Exactly one of the three text-box kinds is expected. Each yields the inner TextBox,
            // the WidgetPath from the outer control's Tag, and the command widget type.
            var isTextArea = control is TextArea;
            var isTextBox = control is TextBox;
            var isTextboxWidget = control is NonGrowingTextBox;
            if (isTextArea || isTextBox || isTextboxWidget)
            {
                TextBox textField;
                WidgetPath controlPath;
                WidgetChangeCommand.ChangeWidgetType widgetType;
                if (isTextArea)
                {
                    TextArea textArea = (TextArea)control;
                    textField = textArea.TextAreaBox;
                    controlPath = (WidgetPath)textArea.Tag;
                    widgetType = WidgetChangeCommand.ChangeWidgetType.TEXTAREA;
                }
                else if (isTextBox)
                {
                    textField = (TextBox)control;
                    controlPath = (WidgetPath)textField.Tag;
                    widgetType = WidgetChangeCommand.ChangeWidgetType.TEXTFIELD;
                }
                else
                {
                    NonGrowingTextBox ngtb = (NonGrowingTextBox) control;
                    textField = ngtb.TextField;
                    controlPath = (WidgetPath)ngtb.Tag;
                    widgetType = WidgetChangeCommand.ChangeWidgetType.TEXTFIELD;
                }

                // The control is recorded as the last text field clicked, as if the user had
                // clicked it, before focus moves there.
                mainWindow.LastTextFieldMouseDown = WidgetUtil.GetWidgetFullPathTag(control);
                textField.Focus();
                // Replaces the current selection with the value and puts the caret after it. With
                // "abcdef", selection start 2 and length 2, inserting "XY" gives "abXYef" with the
                // caret at 4.
                int origTextPos = textField.SelectionStart;
                string origText = textField.Text;
                origText = origText.Remove(origTextPos, textField.SelectionLength);
                origText = origText.Insert(origTextPos, change.GetValue());
                textField.Text = origText;
                textField.SelectionStart = origTextPos + change.GetValue().Length;
                if (isTextArea)
                {
                    ((TextArea)control).PreviousValue = textField.Text;
                }
                // When a return value is requested, the new text is sent back as a
                // WidgetChangeCommand and stored as the old and unformatted value. origText holds
                // the text after insertion at this point.
                if (returnValue)
                {
                    mainWindow.CommandManager.Run(new WidgetChangeCommand(mainWindow, control, controlPath.PathTag, controlPath.ViewTag, widgetType, origText));
                    
                    AttachedProperties.SetOldValue(textField, origText);
                    AttachedProperties.SetUnformattedValue(textField, origText);
                }
            }
            else if (control is Table)
            {
                // Tables handle insertion themselves. insertAlways is passed through, and SendText
                // reports the result when requested.
                Table table = (Table)control;
                table.InsertText(change.GetValue(), insertAlways);
                if (returnValue)
                {
                    table.SendText();
                }
            }
            else if (control is StyledTextArea)
            {
                // Styled text areas insert at their own caret. When requested, the full resulting
                // text is sent back as a text-area change.
                StyledTextArea ta = (StyledTextArea)control;
                ta.InsertText(change.GetValue());
                if (returnValue)
                {
                    WidgetPath cTag = (WidgetPath)((StyledTextArea)control).Tag;
                    mainWindow.CommandManager.Run(new WidgetChangeCommand(mainWindow, ta, cTag.PathTag, cTag.ViewTag, WidgetChangeCommand.ChangeWidgetType.TEXTAREA, ta.Text));
                }
            }
        }

        /// <summary>
        /// Javadoc RichTextFieldWidget.encloseText
        /// </summary>
        private static void UpdateEncloseText(NWidgetChange change, FrameworkElement control)
        {
            // The two strings in ValueArray[0] and ValueArray[1] are passed to EncloseText. Other
            // control types ignore the change.
            StyledTextArea ta = control as StyledTextArea;
            if (ta != null)
            {
                ta.EncloseText(change.ValueArray[0], change.ValueArray[1]);
            }
        }

        private static void UpdateScrollToEnd(FrameworkElement control)
        {
            // Only TextArea controls scroll. Other controls ignore the request.
            TextArea ta = control as TextArea;
            if (ta != null)
            {
                ta.ScrollToLastLine();
            }
        }

        private void UpdateMenu(NWidgetChange change, FrameworkElement control)
        {
            // The context menu is requested from the server and awaited synchronously. The loop in
            // ModifyWidgets does not go on until the answer arrives.
            BridgeCommand cmd = new GetContextMenuCommand(mainWindow, change.PathTag, change.GetValue(), null, change.ViewTag);
            CommandAnswer contextMenuQuestion = mainWindow.CommandManager.RunAndWait(cmd);
            if (contextMenuQuestion.Menu != null)
            {
                // The control must already have a ContextMenu. GetContextMenu fills it from the
                // answer and returns whether it should open, and that result is assigned to
                // IsOpen.
                bool show = WidgetUtil.GetContextMenu(mainWindow, control.ContextMenu, contextMenuQuestion.Menu, change.ViewTag);
                control.ContextMenu.IsOpen = show;
            }
        }

        private void UpdateIcon(FrameworkElement control, string value, NIcon newIcon)
        {
            // When the change carries an NIcon, its name overrides the value. Otherwise an NIcon
            // is built from the value, so the code below can always read newIcon.Name.
            if (newIcon != null)
            {
                value = newIcon.Name;
            }
            else
            {
                // there are cases where ValueIcon is not set, the only way to make it work is this hack
                newIcon = new NIcon() { Name = value };
            }

            if (control is ToolBarButton)
            {
                ToolBarButton tmp = (ToolBarButton)control;

                // Removing the icon (empty name) from a button that had one brings back the text
                // saved in HiddenText.
                if (tmp.Icon != null && newIcon.Name == "")
                {
                    tmp.Text = tmp.HiddenText;
                }
                // After the new image is set, the button's text is cleared whenever a named icon
                // is present, unless ForceText keeps it.
                tmp.Icon = WidgetUtil.GetImageSource(newIcon);
                if (newIcon != null && newIcon.Name != "" && !tmp.ForceText)
                {
                    tmp.Text = "";
                }
            }            
            else if (control is Label)
            {
                // the content can be either a string or an image
                Label tmp = (Label)control;
                // A Label's content becomes an Image, reusing one that is already present. The
                // image is sized to the bitmap's pixel size, or set to NaN for automatic size when
                // no bitmap is found.
                BitmapImage imageSource = WidgetUtil.GetImageSource(value); // value can be a list of images (for animation)
                Image image;
                if (tmp.Content is Image)
                {
                    image = (Image)tmp.Content;
                }
                else
                {
                    image = new Image();
                    tmp.Content = image;
                }

                if (imageSource != null)
                {
                    image.Width = imageSource.PixelWidth;
                    image.Height = imageSource.PixelHeight;
                } else
                {
                    image.Width = Double.NaN;
                    image.Height = Double.NaN;
                }
                image.Source = imageSource;
            }
            else if (control is Button && !(control is ToggleButton) && !(control is RibbonButton))
            {
                // Plain buttons, excluding toggle and ribbon buttons, get either a large icon
                // through the attached property (BigButton) or a disablable image as content.
                // Toggle buttons below follow the same rule.
                Button tmp = (Button)control;
                if (((WidgetPath)tmp.Tag).BigButton)
                {
                    AttachedProperties.SetIcon(tmp, WidgetUtil.GetLargeImageSource(value));
                }
                else
                {
                    tmp.Content = WidgetUtil.GetDisablableImage(value);
                }
            } else if (control is ToggleButton && !(control is RibbonToggleButton))
            {
                ToggleButton tmp = (ToggleButton)control;
                if (((WidgetPath)tmp.Tag).BigButton)
                {
                    AttachedProperties.SetIcon(tmp, WidgetUtil.GetLargeImageSource(value));
                }
                else
                {
                    tmp.Content = WidgetUtil.GetDisablableImage(value);
                }
            } else if (control is MenuItem && !(control is RibbonApplicationMenuItem))
            {
                MenuItem tmp = control as MenuItem;
                Image image;
                if (tmp.Icon is Image)
                {
                    image = (Image)tmp.Icon;
                }
                else
                {
                    image = new Image();
                    tmp.Icon = image;
                }
                // Menu item icons are loaded at size 16 and otherwise sized like the Label case.
                BitmapImage src = WidgetUtil.GetImageSource(value, 16);
                if (src != null)
                {
                    image.Width = src.PixelWidth;
                    image.Height = src.PixelHeight;
                }
                else
                {
                    image.Width = Double.NaN;
                    image.Height = Double.NaN;
                }
                image.Source = src;
            }
            else
            {
                // Any control not matched above, including ribbon buttons and ribbon menu items,
                // has its icon updated by the main view.
                mainWindow.MainView.UpdateRibbonIcon(control, value);
            }
        }

        private void UpdateForeground(NWidgetChange change, FrameworkElement control)
        {
            // For a table cell, the row and column come from ValueIntArray[0] and [1]. The grid
            // layout is refreshed before the cell model's foreground is set.
            if (NWidgetChange.WidgetType.table_cell == change.GetWidgetType())
            {
                Table table = (Table)control;
                // Weird workaround, accompany with bold font weird, see WidgetFactory.setFont for more info.
                table.TableGrid.UpdateLayout();

                // The target cell is found by position in the model rows and their Data lists, not
                // in the visual grid.
                TableModel model = table.DataContext as TableModel;
                model.Rows.ElementAt(change.ValueIntArray[0]).Data.ElementAt(change.ValueIntArray[1]).Foreground = NWidgetToWpf.GetColorBrush(mainWindow, change.ValueColor);
            }
            else if (control is EquationLabel)
            {
                ((EquationLabel)(control)).Color = NWidgetToWpf.GetColor(change.ValueColor);
            }
            else if (control is TextArea)
            {
                ((Control)control).Foreground = NWidgetToWpf.GetColorBrush(mainWindow, change.ValueColor);
                ((TextArea)control).TextAreaBox.Foreground = ((Control)control).Foreground;
            }
            else if (control is Section)
            {
                // A Section colours only its label. TextArea, handled just above, also copies the
                // brush to its inner box, and both are tested before the general Control branch.
                Section section = control as Section;
                section.SectionLabel.Foreground = NWidgetToWpf.GetColorBrush(mainWindow, change.ValueColor);
            }
            else if (control is Control)
            {
                ((Control)control).Foreground = NWidgetToWpf.GetColorBrush(mainWindow, change.ValueColor);
            }
            else if (control is TextBlock)
            {
                ((TextBlock)(control)).Foreground = NWidgetToWpf.GetColorBrush(mainWindow, change.ValueColor);
            }
        }

        private void UpdateBackground(NWidgetChange change, FrameworkElement control)
        {
            // For Controls and Panels, the current background-image settings are read before the
            // colour changes and are re-applied afterwards, so the image survives a colour change.
            Control c = control as Control;
            NWidgetToWpf.BgImageInfoHolder.BgImageInfo bgImageInfo = null;
            // NonGrowingTextBox colours its inner TextField. The image info is still read from the
            // outer control.
            if (c is NonGrowingTextBox)
            {
                bgImageInfo = NWidgetToWpf.BgImageInfoHolder.GetBgImageInfo(control);
                ((NonGrowingTextBox)c).TextField.Background = NWidgetToWpf.GetColorBrush(this.mainWindow, change.ValueColor);
            }
            else if (c != null)
            {
                bgImageInfo = NWidgetToWpf.BgImageInfoHolder.GetBgImageInfo(control);
                c.Background = NWidgetToWpf.GetColorBrush(this.mainWindow, change.ValueColor);
            }
            else if (control is TextBlock)
            {
                ((TextBlock)control).Background = NWidgetToWpf.GetColorBrush(mainWindow, change.ValueColor);
            }
            else if (control is Panel)
            {
                Panel xPanel = (Panel)control;
                bgImageInfo = NWidgetToWpf.BgImageInfoHolder.GetBgImageInfo(control);
                xPanel.Background = NWidgetToWpf.GetColorBrush(this.mainWindow, change.ValueColor);

                // When the panel's visual parent is a Grid whose PathTag ends with "_bgFromChild",
                // the same colour is applied to that Grid too, through a recursive call.
                DependencyObject parent = VisualTreeHelper.GetParent(control);
                if (parent is Grid)
                {
                    Grid pGrid = (Grid)parent;
                    Object tag = pGrid.Tag;
                    if (tag is WidgetPath)
                    {
                        WidgetPath pPath = (WidgetPath)tag;
                        if (pPath.PathTag.EndsWith("_bgFromChild"))
                        {
                            UpdateBackground(change, (FrameworkElement)parent);
                        }
                    }
                }
            }
            // No image info is re-applied for TextBlocks, or when nothing was ever recorded for
            // the control.
            if (bgImageInfo != null) {
                UpdateBackgroundImage(control, bgImageInfo.bgImage, bgImageInfo.horMode, bgImageInfo.verMode);
            }
        }


        private void UpdateBackgroundImage(NWidgetChange change, FrameworkElement control)
        {
            // ValueArray must hold at least three entries: the image, the horizontal mode and the
            // vertical mode.
            string bgImage = change.ValueArray[0];
            string horMode = change.ValueArray[1];
            string verMode = change.ValueArray[2];

            UpdateBackgroundImage(control, bgImage, horMode, verMode);
        }

        	private void UpdateBackgroundImage(FrameworkElement control, string bgImage, string horModeStr, string verModeStr) {
		// The settings are recorded first, so that UpdateBackground can re-apply them after a
		// later colour change.
		NWidgetToWpf.BgImageInfoHolder.SetBgImageInfo(control, bgImage, horModeStr, verModeStr);
		BgImageHorizontalMode horMode = NAbstractContainer.GetBgImgHorizontalMode(horModeStr);
		BgImageVerticalMode verMode = NAbstractContainer.GetBgImgVerticalMode(verModeStr);
		
		FrameworkElement widget = control;
		// Bordered panels carry their image on the inner content, and a ScrollViewer on its
		// content, so the target is unwrapped step by step.
		if (widget is BorderPanel)
			widget = (FrameworkElement)((BorderPanel)control).PanelContent;
		else if (widget is UntitledBorderPanel)
			widget = (FrameworkElement)((UntitledBorderPanel)control).PanelBorder.Child;
		
		if (widget is ScrollViewer) {
			widget = (FrameworkElement)((ScrollViewer)widget).Content;
		}
		
		// Only Panels and Controls have their background read and changed. Other element types
		// pass through with nothing applied.
		Brush backgroundBrush = null;
		if (widget is Panel) {
			backgroundBrush = ((Panel)widget).Background;
		} else if (widget is Control) {
			backgroundBrush = ((Control)widget).Background;
		}
		
		Brush origBackgroundBrush = null;
		// An image applied earlier appears as a VisualBrush over a Grid. That Grid's background is
		// taken as the colour underneath, to keep it beneath the new image or restore it when the
		// image is removed.
		if (backgroundBrush is VisualBrush) {
			Visual visual = ((VisualBrush)backgroundBrush).Visual;
			if (visual is Grid) {
				origBackgroundBrush = ((Grid)visual).Background;
			}
		}
		
		if (widget is Panel) {
			// A null image removes the image and puts back the colour found underneath, which may
			// itself be null.
			if (bgImage != null)
				IxteTia.Controls.WidgetUtil.ApplyBgImageBrush((Panel)widget, bgImage, origBackgroundBrush, horMode, verMode);
			else
				((Panel)widget).Background = origBackgroundBrush;
		} else if (widget is Control) {
			if (bgImage != null)
				IxteTia.Controls.WidgetUtil.ApplyBgImageBrush((Control)widget, bgImage, origBackgroundBrush, horMode, verMode);
			else
				((Control)widget).Background = origBackgroundBrush;			
		} 
	}
        
        private void UpdateFont(NWidgetChange change, FrameworkElement control)
        {
            // Font conversion and application are both left to NWidgetToWpf.
            NWidgetToWpf.SetFont(control, change.ValueFont);
        }

        private void UpdateListItems(NWidgetChange change, FrameworkElement control)
        {
            switch (change.GetWidgetType())
            {
                case NWidgetChange.WidgetType.combo:
                    // Combo items are replaced from ValueArray and DescriptionArray. The
                    // ItemsSource must be an ObservableCollection of ItemModel.
                    ComboBox comboBox = control as ComboBox;
                    if (comboBox != null)
                        NWidgetToWpf.setComboItems(comboBox, (ObservableCollection<ItemModel>)comboBox.ItemsSource, change.ValueArray, change.DescriptionArray);                    
                    break;
                case NWidgetChange.WidgetType.list:
                    MultiListBox listbox = control as MultiListBox;                    
                    if (listbox != null)
                    {
                        // The delta receives the change's binary data as string arrays before any
                        // of its item lists are read.
                        NListBoxDelta delta = change.ListBoxChange;
                        delta.setSourceWidgetBinaryData((string[][])change.SourceWidgetBinaryData);
                        // A full refresh replaces every item, and missing value or description
                        // arrays are treated as empty.
                        if (delta.AllItems)
                        {
                            string[] addedValues = (delta.AddedValues != null) ? delta.AddedValues : new string[0];
                            string[] addedDescrs = (delta.AddedDescrs != null) ? delta.AddedDescrs : new string[0];
                            NWidgetToWpf.setListItems(listbox, (ObservableCollection<ItemModel>)listbox.ItemsSource, addedValues, addedDescrs);

                        }
                        else if (delta.Removed != null)
                        {
                            // Removals run from the last index to the first so that earlier
                            // indices stay valid. With Removed = [1, 3], index 3 goes first and
                            // then index 1.
                            ObservableCollection<ItemModel> items = (ObservableCollection<ItemModel>)listbox.ItemsSource;
                            for (var r = delta.Removed.Length - 1; r >= 0; r--)
                            {
                                items.RemoveAt(delta.Removed[r]);
                            }

                            // Insertions run in array order, at the positions given by Added. Each
                            // position is therefore read against the list as already changed by
                            // the earlier insertions.
                            for (var a = 0; a < delta.Added.Length; a++)
                            {
                                string id = WidgetUtil.GetListItemName(delta.AddedValues[a], listbox);
                                string value = delta.AddedValues[a];
                                string descr = delta.AddedDescrs[a];
                                ItemModel im = new ItemModel(id, value, descr);
                                items.Insert(delta.Added[a], im);
                            }
                        }
                        // Selection indices refer to the list after the edits above. Extended mode
                        // selects all or the listed items, and single mode selects the first
                        // index, or none when the selection is empty.
                        if (listbox.SelectionMode == SelectionMode.Extended)
                        {
                            if (delta.SelectAll)
                                listbox.SelectAll();
                            else
                            {
                                listbox.SelectedItems.Clear();
                                IList<ItemModel> tmp = new List<ItemModel>(delta.Selection.Count());
                                foreach (var idx in delta.Selection)
                                {
                                    tmp.Add((ItemModel)listbox.Items[idx]);
                                }
                                listbox.SelectItems(tmp);
                            }
                        }
                        else
                        {
                            if (delta.Selection.Length==0)
                                listbox.SelectedIndex = -1;
                            else
                                listbox.SelectedIndex = delta.Selection[0];
                        }
                       
                    }
                    break;
            }
        }

        private void UpdateValue(NWidgetChange change, FrameworkElement control, string value)
        {
            switch (change.GetWidgetType())
            {
                case NWidgetChange.WidgetType.color:
                    // The colour picker's selected colour is converted from the change's colour
                    // value.
                    Xceed.Wpf.Toolkit.ColorPicker cp = control as Xceed.Wpf.Toolkit.ColorPicker;
                    cp.SelectedColor = NWidgetToWpf.GetColor(change.ValueColor);
                    break;
                case NWidgetChange.WidgetType.combo:
                    ComboBox combobox = control as ComboBox;
                    if (combobox != null)
                    {
                        // The combo's value is matched by item name. An editable combo with no
                        // matching item shows the raw value as text.
                        combobox.SelectedValue = (object)WidgetUtil.GetComboItemName(value, combobox);
                        if (combobox.IsEditable && combobox.SelectedValue == null) combobox.Text = value;
                    }

                    break;
                case NWidgetChange.WidgetType.checkbox:
                    CheckBorderPanel cbPanel = control as CheckBorderPanel;
                    if (cbPanel != null)
                        cbPanel.IsCheckBoxChecked = value.Equals("True");
                    break;
                case NWidgetChange.WidgetType.canvas_3d:
                    RallaVik.ICanvas3D canvas3D = control as RallaVik.ICanvas3D;
                    if (canvas3D != null)
                        canvas3D.SetCanvasCursor(change.ValueInt, false);
                    break;
                case NWidgetChange.WidgetType.qualitybarchart:
                    PaintPanel panel = control as PaintPanel;
                    // The painter is chosen by DescriptionArray[0], and ValueArray is converted to
                    // ints as the new distribution. When the panel has no painter of that name,
                    // nothing is repainted.
                    string painterName = change.DescriptionArray[0];
                    int[] val = null;
                    if (change.ValueArray != null)
                    {
                        val = change.ValueArray.ToArray().toInt();
                    }
                    if (panel.HasPainter(painterName))
                    {
                        Painter p = panel.GetPainter(painterName);
                        if (p is QualityHistogramPainter)
                            ((QualityHistogramPainter)p).Distr = val;
                        panel.Repaint();
                    }
                    break;
                case NWidgetChange.WidgetType.checkbox_tree_item:
                case NWidgetChange.WidgetType.radio_group:
                case NWidgetChange.WidgetType.toggle_button:
                    // Checkbox tree items, radio groups and toggle buttons are all treated as
                    // ToggleButton. The exact string "True" checks them and anything else unchecks
                    // them.
                    ToggleButton toggleButton = control as ToggleButton;
                    if (toggleButton != null)
                        toggleButton.IsChecked = value.Equals("True");
                    break;
                case NWidgetChange.WidgetType.label:
                    TextBlock textBlock = control as TextBlock;
                    if (textBlock != null)
                        textBlock.Text = value;
                    break;
                case NWidgetChange.WidgetType.section:
                    Section section = control as Section;
                    if (section != null)
                        section.SectionExpander.IsExpanded = value.Equals("True");
                    break;
                case NWidgetChange.WidgetType.progress_bar:
                    Slider slider = control as Slider;
                    if (slider != null)
                    {
                        // A slider bound to a SliderModel is updated through the model, otherwise
                        // directly. A ProgressBar is also checked, so the same widget type serves
                        // both.
                        SliderModel model = slider.DataContext as SliderModel;
                        if(model != null)
                            model.Value = change.ValueInt;
                        else
                            slider.Value = change.ValueInt;

                    }
                    ProgressBar bar = control as ProgressBar;
                    if (bar != null)
                        bar.Value = change.ValueInt;
                    break;
                case NWidgetChange.WidgetType.text_area:
                    ICodeArea codeEditor = control as ICodeArea;
                    if (codeEditor != null)
                        codeEditor.SetContent(value);
                    break;
                case NWidgetChange.WidgetType.text_element:
                    if (control is StyledTextArea)
                    {
                        TextModel model = control.DataContext as TextModel;
                        if (model != null)
                            model.Text = value;
                    }
                    else if (control is TextArea)
                    {
                        // PreviousValue is kept equal to the new text so that this server-driven
                        // value is not seen as a user edit.
                        TextArea textArea = (TextArea)control;
                        textArea.TextAreaBox.Text = value;
                        textArea.PreviousValue = value;
                    }
                    break;
                case NWidgetChange.WidgetType.text_field:
                    // Text fields may be a TextBox, a NonGrowingTextBox wrapping one, or a
                    // PasswordBox.
                    TextBox textField = control as TextBox;
                    if (textField == null)
                    {
                        NonGrowingTextBox ngtb = control as NonGrowingTextBox;
                        if (ngtb != null) textField = ngtb.TextField;
                    }
                    
                    if (textField != null)
                    {
                        // The unformatted value is stored before display, so a later
                        // precision-format change can reformat from it.
                        AttachedProperties.SetUnformattedValue(textField, value);
                        UpdateTextField(textField, value);
                    }
                    else
                    {
                        PasswordBox passwordBox = control as PasswordBox;
                        if (passwordBox != null)
                            passwordBox.Password = value;
                    }
                    break;
                case NWidgetChange.WidgetType.card_pack:
                    // Shows the card whose CardTag equals the value. Every other card is collapsed
                    // when its CardPackToVisible is set, and hidden (keeping its space) otherwise.
                    Panel cardPack = (Panel)control;
                    foreach (FrameworkElement element in cardPack.Children)
                    {
                        FrameworkElement card = element;
                        if (card != null)
                        {
                            if (change.GetValue() == ((WidgetPath)card.Tag).CardTag)
                                card.Visibility = Visibility.Visible;
                            else
                            {
                                if (((WidgetPath)card.Tag).CardPackToVisible)
                                    card.Visibility = Visibility.Collapsed;
                                else
                                    card.Visibility = Visibility.Hidden;
                            }
                        }
                    }
                    break;                
                case NWidgetChange.WidgetType.tab:
                    TabPane tabPane = control as TabPane;
                    // Removes the tab whose PathTag equals the value. If several match, the last
                    // one is removed, and if none match nothing changes.
                    int n = -1;
                    for (var tab = 0; tab < tabPane.Items.Count; tab++)
                    {
                        if (((WidgetPath)((TabItem)tabPane.Items[tab]).Tag).PathTag == value)
                            n = tab;
                    }
                    if (n >= 0)
                    {
                        tabPane.Items.RemoveAt(n);
                    }
                    break;
                case NWidgetChange.WidgetType.table_cell:
                    Table t = control as Table;
                    TableModel tm = (TableModel)t.DataContext;
                    // The row indices of the current selection are remembered before the content
                    // is replaced, because the new content brings new row models.
                    List<int> selectedIndices = new List<int>();
                    if (t.TableGrid.SelectionMode == DataGridSelectionMode.Extended)
                    {
                        foreach (TableRowModel trm in t.TableGrid.SelectedItems)
                        {
                            int selectedIdx = tm.Rows.IndexOf(trm);
                            if(selectedIdx >=0)
                            selectedIndices.Add(selectedIdx);
                        }
                    }
                    else if (t.TableGrid.SelectedItem != null)
                    {
                        int selectedIdx = tm.Rows.IndexOf((TableRowModel)t.TableGrid.SelectedItem);
                        if(selectedIdx >=0)
                        selectedIndices.Add(selectedIdx);
                    }
                    // The table content is replaced from the binary data, read as rows of strings.
                    // The remembered indices are then selected again if they are still in range.
                    tm.SetTableContent((string[][])change.SourceWidgetBinaryData);
                    if (t.TableGrid.SelectionMode == DataGridSelectionMode.Extended)
                    {
                        foreach (int sTm in selectedIndices)
                        {
                            if(sTm < tm.Rows.Count)
                            t.TableGrid.SelectedItems.Add(tm.Rows[sTm]);
                        }
                    }
                    else if (selectedIndices.Count == 1 && selectedIndices[0] < tm.Rows.Count)
                    {
                        t.TableGrid.SelectedItem = tm.Rows[selectedIndices[0]];                        
                    }

                    // Auto-width columns are set to zero, laid out, and set back to Auto. This
                    // makes the grid measure them again against the new content.
                    foreach (DataGridColumn col in t.TableGrid.Columns)
                    {
                        if (col.Width == DataGridLength.Auto)
                        {
                            col.Width = 0d;
                        }
                    }
                    t.TableGrid.UpdateLayout();
                    foreach (DataGridColumn col in t.TableGrid.Columns)
                    {
                        if (col.Width == 0d)
                        {
                            col.Width = DataGridLength.Auto;
                        }
                    }

                    t.TableGrid.UpdateLayout();
                    break;
            }
        }

        private static void UpdateTextField(TextBox textBox, string value)
        {
            // update grayed value
            string shortValue = AttachedProperties.GetShortValue(textBox);
            // A format of zero or more, combined with no short value, formats numeric text through
            // ParseUtil. Text that does not parse as a double is shown unchanged.
            int format = AttachedProperties.GetPrecisionFormat(textBox);
            format = ParseUtil.parsePrecisionFormat(format);
            if (format >= 0 && shortValue == null)
            {
                string textToDisplay = value;
                double doubleValue;
                if (Double.TryParse(value, out doubleValue))
                    textToDisplay = ParseUtil.formatInputString(value, doubleValue, format);
                textBox.Text = textToDisplay;
            }
            else
            {
                textBox.Text = value;
            }
            // A focused box also records the shown text as its old value and moves the caret to
            // the end.
            if (textBox.IsFocused)
            {
                AttachedProperties.SetOldValue(textBox, textBox.Text);
                textBox.SelectionStart = textBox.Text.Length;
            }
        }

        private static void AddRow(NWidgetChange change, FrameworkElement control)
        {
            Table table = (Table)control;
            TableModel model = (TableModel)table.DataContext;
            // An index within the current row count overwrites that row through SetRow. Otherwise
            // a new row is appended, whatever the exact index.
            if (change.ValueInt < model.Rows.Count())
            {
                SetRow(change, control);
            }
            else
            {
                table.TableGrid.IsMute = true;
                try
                {
                    // Each string in ValueArray becomes a text cell using the model's default
                    // foreground.
                    TableRowModel newModel = new TableRowModel();
                    foreach (var text in change.ValueArray)
                    {
                        newModel.Data.Add(new TableCellTextModel(model, text, false, model.DefaultCellForeground));
                    }
                    model.Rows.Add(newModel);

                    // A value of "True" scrolls to the last item after a layout pass, so the new
                    // row is in view.
                    if (change.GetValue() != null && change.GetValue().Equals("True"))
                    {
                        table.TableGrid.UpdateLayout();
                        ItemCollection trgItems = table.TableGrid.Items;
                        if (trgItems.Count > 0)
                            table.TableGrid.ScrollIntoView(trgItems[trgItems.Count - 1]);
                    }
                } finally
                {
                    table.TableGrid.IsMute = false;
                }

            }
        }

        private static void SetRow(NWidgetChange change, FrameworkElement control)
        {
            Table table = (Table)control;
            TableModel model = (TableModel)table.DataContext;
            table.TableGrid.IsMute = true;
            try
            {
                // Cells are overwritten in order from ValueArray. ValueInt must be a valid row
                // index, and the row must have at least as many text cells as there are values.
                TableRowModel row = model.Rows[change.ValueInt];
                for (int c = 0; c < change.ValueArray.Count; c++)
                {
                    TableCellTextModel cellText = row.Data[c] as TableCellTextModel;
                    cellText.Data = (change.ValueArray[c]);
                }
                // When the value is "True", the grid scrolls to the updated row after layout.
                if (change.GetValue() != null && change.GetValue().Equals("True"))
                {
                    table.TableGrid.UpdateLayout();
                    ItemCollection trgItems = table.TableGrid.Items;
                    if (trgItems.Count > 0)
                        table.TableGrid.ScrollIntoView(trgItems[change.ValueInt]);
                }
            } finally
            {
                table.TableGrid.IsMute = false;
            }
        }

        private static void RemoveRow(NWidgetChange change, FrameworkElement control)
        {
            Table table = (Table)control;
            TableModel model = (TableModel)table.DataContext;
            table.TableGrid.IsMute = true;
            try
            {
                model.Rows.RemoveAt(change.ValueInt);
            } finally
            {
                table.TableGrid.IsMute = false;
            }
        }

        private static void ScrollToRow(NWidgetChange change, FrameworkElement control)
        {
            Table table = (Table)control;
            TableModel model = (TableModel)table.DataContext;
            table.TableGrid.IsMute = true;
            try
            {
                table.TableGrid.UpdateLayout();
                ItemCollection trgItems = table.TableGrid.Items;
                // A target past the end is clamped to the last row. An empty grid leaves the index
                // at -1, and nothing scrolls.
                int index = change.ValueInt;
                if (index >= trgItems.Count)
                {
                    index = trgItems.Count - 1;
                }
                if (index >= 0)
                {
                    table.TableGrid.ScrollIntoView(trgItems[index]);
                }
            } finally
            {
                table.TableGrid.IsMute = false;
            }
        }

        private void AddColumns(NWidgetChange change, FrameworkElement control)
        {
            Table table = (Table)control;
            TableModel model = (TableModel)table.DataContext;
            NWidgetToWpf cWidget = new NWidgetToWpf(mainWindow, null, change.ViewContainer, change.ViewTag, false);
            table.TableGrid.IsMute = true;
            try
            {
                if (change.ValueArray != null)
                {
                    // When ValueInt equals the current column count, the names are appended as new
                    // display columns.
                    if (change.ValueInt == table.TableGrid.Columns.Count())
                    {
                        cWidget.AddDisplayTableColumns(change.ValueArray, null, table, table.TableGrid, model);
                    }
                    else
                    {
                        //ValueArray.size() + ValueInt == displayCells+2*editableCells
                        ObservableCollection<DataGridColumn> columns = table.TableGrid.Columns;
                        // Otherwise the existing headers from ValueInt onward must match
                        // ValueArray. With ValueInt 2 and ["A", "B"], column 2 must be "A" and
                        // column 3 "B", and a mismatch throws.
                        for (var i = 0; i < change.ValueArray.Count(); i++)
                        {
                            if (!columns[i + change.ValueInt].Header.Equals(change.ValueArray[i]))
                            {
                                throw new Exception("Error in table column transfer");
                            }
                        }
                    }
                }
            } finally
            {
                table.TableGrid.IsMute = false;
            }
        }

        /// <summary>
        /// This works if a viewContainer that was "killed" is actually showing in a tab, or if a card was deleted. In these cases, we toss those changes out since they were already closed, or the card is going to be deleted.
        /// </summary>
        /// <param name="list"></param>
        private void AddCards(List<NWidgetChange> list)
        {
            // Changes to drop are collected here and removed after the loop, because the list
            // cannot be changed while foreach walks it.
            List<NWidgetChange> removeList = new List<NWidgetChange>();
            foreach (var change in list)
                if (NWidgetChange.ChangeType.set_value.Equals(change.GetChangeType()) || NWidgetChange.ChangeType.hidden_card_changed.Equals(change.GetChangeType()))
                {
                    {
                        if (NWidgetChange.WidgetType.card_pack.Equals(change.GetWidgetType()))
                        {
                            // Only card packs in views that are not killed are considered, and
                            // only when their panel can be found.
                            if (!mainWindow.IsViewKilled(change.ViewContainer))
                            {
                                FrameworkElement logicalControl = mainWindow.ViewManager.GetLogicalControl(change.PathTag, change.ViewContainer);
                                if (logicalControl != null)
                                {
                                    Panel cardPanel = (Panel)logicalControl;
                                    if (NWidgetChange.ChangeType.set_value.Equals(change.GetChangeType()))
                                    {
                                        // A set_value names a card. It is fetched only when no
                                        // child has that CardTag, the value is non-empty and it is
                                        // not NOCARDSELECTED.
                                        bool alreadyExists = false;
                                        foreach (FrameworkElement element in cardPanel.Children)
                                        {
                                            FrameworkElement card = element;
                                            if (change.GetValue() != null && card != null && change.GetValue().Equals(((WidgetPath)card.Tag).CardTag))
                                            {
                                                alreadyExists = true;
                                            }
                                        }
                                        // The card is built synchronously through
                                        // GetWidgetCommand. Changes that target widgets inside the
                                        // new card are then queued for removal.
                                        if (!alreadyExists && change.GetValue() != null && change.GetValue().Length > 0 && change.GetValue() != WidgetUtil.NOCARDSELECTED)
                                        {
                                            mainWindow.CommandManager.RunAndWait(new GetWidgetCommand(this.mainWindow, change.PathTag, change.ViewTag));
                                            fillRemoveListAfterAddingCard(list, removeList, cardPanel, change.GetValue());
                                        }
                                    }
                                    else
                                    {
                                        // A hidden_card_changed carries the card itself, which is
                                        // added directly and then used the same way to filter the
                                        // batch.
                                        mainWindow.ViewManager.AddWidget(change.AddedCard);
                                        fillRemoveListAfterAddingCard(list, removeList, cardPanel, change.GetValue());
                                    }
                                }
                            }
                        }
                    }
                }
            // Removal happens by object, so each queued change is removed once.
            foreach (var change in removeList)
            {
                list.Remove(change);
            }
        }

        private void fillRemoveListAfterAddingCard(List<NWidgetChange> list, List<NWidgetChange> removeList, Panel cardPanel, string cardTag)
        {
            // find the card
            FrameworkElement cardElement = null;
            // The card is located by CardTag among the panel's children. If it is not found,
            // nothing is queued.
            foreach (var next in cardPanel.Children)
            {
                FrameworkElement element = next as FrameworkElement;
                if (element != null && element.Tag is WidgetPath && ((WidgetPath)element.Tag).CardTag == cardTag)
                {
                    cardElement = element;
                    break;
                }
            }

            if (cardElement != null)
            {
                // HACKY!!!! The simplest way to avoid these changes is to filter by ViewTag, but that does not work in all cases
                // thus the solution here is to look for the PathTag in the card
                foreach (var change in list)
                {
                    // A change is queued when it has a PathTag whose widget name is found under
                    // the card. This applies to every change in the batch, whatever its view, and
                    // each change is queued only once.
                    if (change.PathTag != null && WidgetUtil.FindLogicalNode(cardElement, WidgetUtil.GetWidgetName(change.PathTag)) != null && !removeList.Contains(change))
                    {
                        removeList.Add(change);
                    }
                }
            }
        }

        public void RemoveCards(List<NWidgetChange> list)
        {
            // Removes a card from card stacks or single cards when a set_value names its CardTag.
            foreach (var change in list)
                if (NWidgetChange.ChangeType.set_value.Equals(change.GetChangeType()))
                {
                    if (NWidgetChange.WidgetType.card_stack.Equals(change.GetWidgetType()) || NWidgetChange.WidgetType.singlecard.Equals(change.GetWidgetType()))
                    {
                        FrameworkElement logicalControl = mainWindow.ViewManager.GetLogicalControl(change.PathTag, change.ViewContainer);
                        if (logicalControl != null)
                        {
                            Panel cardPanel = (Panel)logicalControl;
                            foreach (FrameworkElement element in cardPanel.Children)
                            {
                                FrameworkElement card = element;
                                if (change.GetValue() != null && card != null && change.GetValue().Equals(((WidgetPath)card.Tag).CardTag))
                                {
                                    cardPanel.Children.Remove(card);
                                    // Stops after the first match. Removing a child while foreach
                                    // continues over Children would throw.
                                    break;
                                }
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Only adds new sections if the view is opened (visibility) but hasn't been loaded yet, and drops the changes that belong to the loaded section.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<NWidgetChange> GetNewSections(List<NWidgetChange> list)
        {            
            // Starts from a copy of the whole batch. The Where filters below are lazy and build up
            // one per section, and all of them are applied when the final list is built.
            IEnumerable<NWidgetChange> diff = new List<NWidgetChange>(list);
            foreach (var change in list)
            {
                if (NWidgetChange.ChangeType.visibility == change.GetChangeType() &&
                    NWidgetChange.WidgetType.section == change.GetWidgetType())
                {
                    FrameworkElement logicalControl = mainWindow.ViewManager.GetLogicalControl(change.PathTag, change.ViewContainer);
                    if (logicalControl == null)
                    {
                        mainWindow.CommandManager.RunAndWait(new GetSectionCommand(this.mainWindow, change.PathTag,change.ViewTag));
                        // The prefix is the form path, "__", then PathTag without its last seven
                        // characters. With FormPathTag "form1" and PathTag "geometrysection" it is
                        // "form1__geometry". PathTag must be at least seven characters long.
                        string ptag = change.FormPathTag + "__" + change.PathTag.Substring(0, change.PathTag.Length - "section".Length);
                        // Changes in the same container whose PathTag starts with that prefix are
                        // dropped. Changes without a PathTag are kept. Each filter captures its
                        // own change, because foreach gives every iteration a new variable.
                        diff = diff.Where((c) => (c.ViewContainer != change.ViewContainer || c.PathTag == null || !c.PathTag.StartsWith(ptag)));
                    }
                }
            }
            // Materialising the list runs every filter, after all sections have been fetched.
            return new List<NWidgetChange>(diff);
        }

        private void UpdateForms(List<NWidgetChange> list)
        {
            // Only formview changes that cycle tab focus forward or backward move focus between
            // sections. Other change types are left to ModifyWidgets.
            foreach (var change in list)
            {
                if (NWidgetChange.WidgetType.formview == change.GetWidgetType())
                {
                    StackPanel stackPanel = mainWindow.ViewManager.GetLogicalControl(change.PathTag, change.ViewTag, change.ViewContainer) as StackPanel;
                    if (stackPanel != null)
                    {
                        if (change.GetChangeType() == NWidgetChange.ChangeType.cycle_tab_focus_forward)
                        {
                            CycleSection(stackPanel, true);
                        }
                        else if (change.GetChangeType() == NWidgetChange.ChangeType.cycle_tab_focus_backward)
                        {
                            CycleSection(stackPanel, false);
                        }
                    }
                }
            }
        }

        private void CycleSection(StackPanel stackPanel, bool down)
        {
            // The focused element is looked up among the panel's children. When focus lies in none
            // of them, index stays 0 and the first child is focused.
            FrameworkElement focused = (FrameworkElement)Keyboard.FocusedElement;
            int increment = down ? 1 : -1;
            int index = 0;
            for (int child = 0; child < stackPanel.Children.Count; ++child)
            {
                FrameworkElement element = (FrameworkElement)stackPanel.Children[child];
                if (WidgetUtil.IsVisualChildOf(focused, element))
                {
                    if (increment > 0)
                    {
                        // Moving forward wraps around: with 3 children and focus in child 2, (2 +
                        // 1) % 3 gives 0.
                        index = (child + increment) % stackPanel.Children.Count;
                    }
                    else
                    {
                        if (child + increment >= 0)
                        {
                            index = child + increment;
                        }
                        else
                        {
                            // Moving backward from the first child wraps to the last. With 3
                            // children, focus goes from 0 to 2.
                            index = stackPanel.Children.Count - 1;
                        }
                    }
                    break;
                }
            }
            // Focus is set through the main window on the chosen child. The panel must have at
            // least one child.
            mainWindow.SetFocus((FrameworkElement)stackPanel.Children[index]);
        }

        private void UpdatePrecisionFormat(NWidgetChange change, FrameworkElement control)
        {
            // Accepts a TextBox or a NonGrowingTextBox wrapping one. Other controls ignore the
            // change.
            TextBox textBox = control as TextBox;
            if (textBox == null)
            {
                NonGrowingTextBox ngtb = control as NonGrowingTextBox;
                if (ngtb != null) 
                    textBox = ngtb.TextField;
            }
            if (textBox != null)
            {                
                // Stores the new format and redisplays the last unformatted value, which
                // UpdateValue saved for text fields.
                AttachedProperties.SetPrecisionFormat(textBox, change.ValueInt);
                string value = AttachedProperties.GetUnformattedValue(textBox);
                UpdateTextField(textBox, value);
            }           
        }
    }
}
