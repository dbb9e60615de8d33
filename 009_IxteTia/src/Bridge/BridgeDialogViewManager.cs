/*
 * BridgeDialogViewManager.cs
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

using Rennetor.NData;

using IxteTia.Util;
using IxteTia.Controls;

namespace IxteTia.Bridge
{
    /// <summary>
    /// A class for handling server dialog views.
    /// </summary>
	public class BridgeDialogViewManager : BridgeDialogManager
	{
		/// <summary>
		/// Modal dialog views are stacked by view tag, with the top being the active one.
		/// NonModalWindows maps a view container to a view tag. Windows maps a view tag to its
		/// window; closed windows are dropped when the next dialog view shows, but those whose tag
		/// is still on the stack.
		/// </summary>
		public Stack<string> DialogWindowStack { get; private set; }
		public Dictionary<string,string> NonModalWindows { get; private set; }
		public Dictionary<string,DialogViewWindow> Windows { get; private set; }

		public bool BlockDialogs { get; private set; }

		private MainWindow mainWindow;

		public BridgeDialogViewManager(MainWindow mainWindow)
        {
			this.mainWindow = mainWindow;
			DialogWindowStack = new Stack<string>();
			NonModalWindows = new Dictionary<string,string>();
			Windows = new Dictionary<string,DialogViewWindow>();
		}

		/// <summary>
		/// Closing only hides visible windows. The maps keep their entries.
		/// </summary>
		public void CloseAllNonModalWindows()
        {
			foreach (string viewTag in NonModalWindows.Values)
            {
				DialogViewWindow window = Windows[viewTag];
				if (window.IsVisible)
                {
					window.Close();
				}
			}
		}
		
		/// <summary>
		/// The stack is emptied even for windows that are already hidden.
		/// </summary>
		public void CloseAllModalDialogs()
        {
			while (DialogWindowStack.Count>0)
            {
				string viewTag = DialogWindowStack.Pop();
				DialogViewWindow window = Windows[viewTag];
				if (window.IsVisible)
                {
					window.Close();
				}
			}
		}
		
		public void CloseNonModalWindow(string viewContainer)
        {
			if (NonModalWindows.ContainsKey(viewContainer))
            {
				DialogViewWindow window = Windows[NonModalWindows[viewContainer]];
				if(window.IsVisible)
                {
					window.Close();
				}
			}
		}

		/// <summary>
		/// Applies the block state to every stacked dialog, top first. When unblocking, it returns
		/// true if a blocked window was found and no fake-modal window follows it. When blocking,
		/// it returns true only if no stacked window is fake modal.
		/// </summary>
		public bool Block(bool block)
        {
			BlockDialogs = block;
			if (DialogWindowStack.Count() > 0)
            {
				bool activateNextDialog = block; // Activate direct after current dialog has unblocked.
				foreach (string viewTag in DialogWindowStack)
                {
					DialogViewWindow window = Windows[viewTag];
					if(block)
                    {
						window.Block(true);
					}
					else
                    {
						if (window.IsBlocked)
                        {    
							activateNextDialog = true;
						}
						window.Block(false);
					}
					if (activateNextDialog && window.IsFakeModal)
                    {
						activateNextDialog = false;
					}
				}

				return activateNextDialog;
			}
			
			return false;
		}

		public bool IsDialogViewShown()
        {
			return DialogWindowStack.Count() > 0;
		}

        /// <summary>
        /// Only content that is a dialog view is handled. Plain dialogs go to
        /// BridgeCommonDialogManager.
        /// </summary>
        public override void HandleClientDialog(DialogViewWindow dialog, NDialogContent dialogContent, List<NWidgetChange> widgetChanges) 
        {
            if (dialogContent == null || !dialogContent.HasDialog() || !dialogContent.IsDialogView())
            {
                return;
            }

            ShowDialogViewWindow(dialog, dialogContent.DialogView.View, widgetChanges);
        }

   
		private void ShowDialogViewWindow(DialogViewWindow dialog, NView view, List<NWidgetChange> widgetChanges) 
        {
			foreach (string tag in Windows.Where(w => w.Value.IsClosed && !DialogWindowStack.Contains(w.Key)).Select(w => w.Key).ToList())
			{
				Windows.Remove(tag);
			}
			foreach (string container in NonModalWindows.Where(n => !Windows.ContainsKey(n.Value)).Select(n => n.Key).ToList())
			{
				NonModalWindows.Remove(container);
			}

			// - If DialogView is not created, create a new one.
			if (dialog == null)
            {
				dialog = CreateDialogViewWindow(view);
			}

            // - Non-modal DialogView
            if (view.ShowAsWindow)
            {
                if (view.BelongsToDesktop)
                {
                    // Ensure that widget updates to the documentation viewer do not bring
                    // the main window to front (classical RENNETOR behavior).
                    if (mainWindow != null && mainWindow.MainView.GetOwner().IsVisible)
                    {
                        // The owner is only set while the owner window is visible. A hidden owner
                        // would otherwise keep the dialog hidden as well.
                        dialog.Owner = mainWindow.MainView.GetOwner();
                    }
                }
                else
                {
                    // Detach the floating window dialog from the main window.
                    dialog.Owner = null;
                }

                // A second view in the same container replaces the mapping. The earlier window
                // stays in Windows.
                NonModalWindows[view.ViewContainer] = view.ViewTag;
                Windows[view.ViewTag] = dialog;
                dialog.ShowDialogAsWindow(true);

                // The tag is copied into a local so the Closed handler does not keep a reference
                // to the whole view.
                string viewTag = view.ViewTag;
                dialog.Closed += (s, e) =>
                {
                    HideDialogViewCommand hideDialogViewCommand = new HideDialogViewCommand(mainWindow, viewTag);
                    mainWindow.CommandManager.Run(hideDialogViewCommand);
                };
            }
            
            // - Modal DialogView
            else
            {
                dialog.IsFakeModal = view.FakeModal;

                // A new modal dialog blocks the one below it. Only the first dialog, when fake
                // modal, blocks the main window.
                if (DialogWindowStack.Count > 0)
                {
                    string currentViewTag = DialogWindowStack.Peek();
                    DialogViewWindow currentDialogWindow = Windows[currentViewTag];
                    currentDialogWindow.EngageFakeModalBlock();                  
                }
                else if (dialog.IsFakeModal)
                {
                    mainWindow.Block(true, false);
                }

                DialogWindowStack.Push(dialog.ViewTag);
                Windows[dialog.ViewTag] = dialog;

                //handle widget updates before window show, that WidgetChange executes
                List<NWidgetChange> dialogWidgetChanges = new List<NWidgetChange>();
                foreach (NWidgetChange wc in widgetChanges)
                {
                    if ("dialog" == wc.ViewContainer && wc.ViewTag == view.ViewTag)
                    {
                        dialogWidgetChanges.Add(wc);
                    }
                }

                if (dialogWidgetChanges.Count > 0)
                {
                    mainWindow.WidgetUpdateManager.UpdateWidgets(dialogWidgetChanges);
                }
                
                // On closing of dialog, run hide DialogView command.
                dialog.Closing += (s, e) =>
                {
                    DialogViewWindow sender = s as DialogViewWindow;
                    // Only windows still on the stack send a hide command. HideDialogViewWindow
                    // pops the tag before closing, so a close it started does not send the command
                    // a second time.
                    if ( sender != null && DialogWindowStack.Contains(sender.ViewTag) )
                    {
                        if (sender.FakeModalBlocked )
                        {
                            // On fake modal window when a newer window is not closed - cancel window closing event.
                            e.Cancel = true;
                        }
                        else
                        {
                            // Alt+F4 skips the focus lost event, so it is raised here by hand.
                            sender.TriggerFocusLost(); // Trigger focus lost event because it is not executed when DialogViewWindow is closed by [alt] + [F4].
                            HideDialogViewCommand hideDialogViewCommand = new HideDialogViewCommand(mainWindow, sender.ViewTag);
                            mainWindow.CommandManager.Run(hideDialogViewCommand);
                        }
                    }
                };
	
				// - Block dialog if main window is blocked.
				if (BlockDialogs)
                {
					dialog.Block(true);
				}

				// - If DialogView is not fake modal, show it as a dialog view window, otherwise show it as a window.
				if (!dialog.IsFakeModal) 
                {
					dialog.ShowDialogViewWindow();
				}		
                else 
                {
					dialog.ShowDialogAsWindow(false);
				}
			}
		}

		/// <summary>
		/// Removes the tag wherever it is on the stack and keeps the order of the others. It then
		/// activates the new top, or unblocks the main window when the stack is empty.
		/// </summary>
		public void HideDialogViewWindow(string viewTag)
        {
			// remove the given dialog from the stack and close
			Stack<string> tempStack = new Stack<string>();
			while (DialogWindowStack.Count() > 0)
            {
				string tagInStack = DialogWindowStack.Pop();
				if (!String.Equals(tagInStack,viewTag))
                {
					tempStack.Push(tagInStack);
				}
				else
                {
					DialogViewWindow dialogWindow = Windows[tagInStack];
					dialogWindow.CloseDialogViewWindow();
				}
			}

			while (tempStack.Count() > 0)
            {
				DialogWindowStack.Push(tempStack.Pop());
			}

			// activate the dialog on the top of the stack
			if (DialogWindowStack.Count > 0)
            {
				Windows[DialogWindowStack.Peek()].Activate();
				Windows[DialogWindowStack.Peek()].DisengageFakeModalBlock();
			}
			else
            {
				mainWindow.Block(false , false);
				mainWindow.MainView.Activate();
			}
		}

		public DialogViewWindow CreateDialogViewWindow(NView view)
        {
			DialogViewWindow dialog = new DialogViewWindow(mainWindow, view.ViewTag, view.ViewContainer, view.ShowAsWindow,
                                                           view.Documentation, view.RunPostShow, view.RunPostShowBlocking);
			dialog.Title = view.Text;
            dialog.DefaultFocusedWidget = view.DialogDefaultFocusedWidget;

            if (view.Icon != null && view.Icon.Count() > 0)
            {
			    dialog.Icon = WidgetUtil.GetImageSource(view.Icon);
            }
            else
            {
                // Set default icon => RENNETOR grass root
                dialog.Icon = WidgetUtil.GetImageSource("rennetor_small.png");
            }

			if (view.DialogStyleTag != null)
            {
				dialog.ViewPanel.Style = (Style)mainWindow.MainView.TryFindResource(view.DialogStyleTag);
				dialog.ViewPanel.Margin = new Thickness(0);
			}

			// Shared size scope is only requested for a fixed, non-resizable dialog with no width
			// given.
			var dialogView = mainWindow.ViewManager.GetDialogView(view, dialog, !view.ResizableDialog && view.DialogWidth < 0);

            Grid.SetIsSharedSizeScope(dialogView, true);

			if (view.ResizableDialog)
            {
				dialog.ResizeMode = ResizeMode.CanResize;
			}

			// A negative size means "fit content". For example, width 400 with height -1 gives
			// SizeToContent.Height and a width of 400 plus the frame.
			if ( view.DialogWidth >= 0 || view.DialogHeight >= 0)
            {
				dialog.SizeToContent = (view.DialogWidth >= 0 && view.DialogHeight >= 0) ? SizeToContent.Manual : 
                                               (view.DialogWidth >= 0) ? SizeToContent.Height : SizeToContent.Width;
				

				// Add the window decoration frame thickness manually because the requested dialog size
                // covers the content only.
				if (view.DialogWidth >= 0)
                {
					dialog.Width = view.DialogWidth + 2 * SystemParameters.ResizeFrameVerticalBorderWidth; 
				}
				if (view.DialogHeight >= 0)
                {
					double nonClientHeight = 2 * SystemParameters.ResizeFrameHorizontalBorderHeight + SystemParameters.WindowCaptionHeight;
					dialog.Height = view.DialogHeight + nonClientHeight;
				}
			}

			dialog.ViewPanel.Children.Clear();
			dialog.ViewPanel.Children.Add(dialogView);

            AttachedProperties.SetWidgetBlockingMethod(dialog.ViewPanel, WidgetUtil.GetBlockingMethod(view.BlockingMethodStr));
			
			return dialog;
		}

		public string GetCurrentDialogViewTag()
        {
			// Return tag of top dialogview window in stack.
			if (DialogWindowStack.Count() > 0)
            {
				return DialogWindowStack.Peek();
			}
			return null;
		}
				
		public bool IsNonModalContainer(string viewContainer)
        {
			// Containers named "nonmodaldialog#..." or "documentationview" are non-modal.
			return viewContainer.StartsWith( "nonmodaldialog#" ) || viewContainer == "documentationview";
		}
		
        /// <summary>
        /// Return true if there is at least one modal dialog open.
        /// </summary>
		internal bool HasModalDialog()
        {
			return DialogWindowStack.Count() > 0;
		}
	}
}
