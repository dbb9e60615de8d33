/*
 * Applies server command answers and renderer events to the desktop client's windows. QueueAnswer
 * keeps answers that carry GUI data, and processAnswerQueue later drains them on the window
 * manager's dispatcher thread, in arrival order, up to a given answer. HandleEventData and
 * HandleServerCommand decide whether an answer is applied on its own or through that queue.
 * doHandleEventData applies one answer in a fixed order: window mode, retagging, new windows,
 * per-window changes, conflict refreshes, application-wide changes, post-startup, and then closing
 * windows. Renderer events arrive as a type followed by data blocks, and the event being built is
 * held in incomingRenderEvent until an empty block completes it.
 */
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.Logging;
using Rennetor.Model.Exception;
using Rennetor.NData;
using RallaVik;
using IxteTia.CommandHandling;
using IxteTia.Event;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace IxteTia.Bridge
{
	public class DesktopAnswerHandler : ICommandAnswerHandler
	{
		public DesktopApplication desktopApp { get; protected set; }
		/// <summary>
		/// Set by HandleRendererEventType and cleared when an empty block hands the event on;
		/// blocks that arrive while it is null are ignored.
		/// </summary>
		private IRendererEvent incomingRenderEvent = null;
		/// <summary>
		/// A concurrent queue, so adding answers and draining them may happen on different threads;
		/// answers leave it in the order they were added.
		/// </summary>
		private ConcurrentQueue<CommandAnswer> answerQueue = new ConcurrentQueue<CommandAnswer>();
		private readonly ServerLockedHandler serverLockedHandler;

		public DesktopAnswerHandler(DesktopApplication desktopApp)
		{
			this.desktopApp = desktopApp;
			// Lock reports are handed to this handler after HandleServerLocked has done its own
			// check.
			serverLockedHandler = new ServerLockedHandler(desktopApp);
		}

		/// <summary>
		/// Only answers that carry GUI data are queued, and only when they are GUI ones (without a
		/// command type, as CommandAnswer.ServerCommand takes them, or GUI server commands); every
		/// other answer is dropped here and never reaches the queue.
		/// </summary>
		public void QueueAnswer(CommandAnswer data)
		{
			// HasGUIData is a string, so only the exact text "True" passes; null or any other
			// value drops the answer.
			if (data.HasGUIData == "True")
			{
				if (data.ServerCommand() == ServerCommandType.GUI)
				{
					answerQueue.Enqueue(data);
				}
			}
		}

		public void HandleConnection(CommandAnswer answer)
		{
			// Every connection answer installs the renderer event factory as the static factory of
			// NRendererEvent.
			NRendererEvent.factory = RendererEventFactory.GetInstance();
			// Only an exactly empty token switches to the null command manager; a null token keeps
			// the current one.
			if (answer.SessionToken == "")
			{
				desktopApp.CommandManager = new NullBridgeCommandManager();
			}
		}

		public void HandleLowPriorityError(BridgeCommand command, Exception exception)
		{
			// The dialog must be shown on the dispatcher thread; from any other thread it is
			// posted with BeginInvoke, and the caller does not wait for it.
			if (System.Threading.Thread.CurrentThread != desktopApp.WindowManager.GetDispatcher().Thread)
			{
				desktopApp.WindowManager.GetDispatcher().BeginInvoke((Action)(() => App.ShowErrorDialog(exception)));
			}
			else
			{
				App.ShowErrorDialog(exception);
			}
		}

		public void HandleEventData(BridgeCommand command, CommandAnswer data, bool runAndWait)
		{
			// The server has started its graphics (step 1) or dropped them: the renderer's port
			// reports its graphics connected or disconnected, after the dispatcher's current work.
			if (command is InitializeGraphicsCommand && 1.Equals(command.Parameters["Step"]) || command is DisconnectGraphicsCommand)
			{
				// && binds before ||, so a DisconnectGraphicsCommand qualifies whatever its Step
				// is, and 1.Equals(object) matches only a boxed int 1. The cast gives both ternary
				// branches the Action type.
				desktopApp.WindowManager.GetDispatcher().BeginInvoke(command is DisconnectGraphicsCommand ? (Action)desktopApp.RendererEventClientPort.GraphicsDisconnected : desktopApp.RendererEventClientPort.GraphicsInitialized);
			}
			// Only the exact string "False" returns early; null or other values go on to the
			// dispatch below.
			if (data.HasGUIData == "False") return;

			// With runAndWait the answer is applied alone and skips the queue; otherwise queued
			// answers are drained up to and including this one. Off the dispatcher thread this
			// work is posted, and the method returns before it runs.
			if (System.Threading.Thread.CurrentThread != desktopApp.WindowManager.GetDispatcher().Thread)
			{
				desktopApp.WindowManager.GetDispatcher().BeginInvoke((Action)(() =>
				{
					if (runAndWait)
					{
						doHandleEventData(data);
					}
					else
					{
						processAnswerQueue(data);
					}
				}));
			}
			else
			{
				if (runAndWait)
				{
					doHandleEventData(data);
				}
				else
				{
					processAnswerQueue(data);
				}
			}
		}

		private void processAnswerQueue(CommandAnswer data)
		{
			// An answer that was never queued, for example one QueueAnswer dropped, applies
			// nothing here. Otherwise every answer ahead of it is applied first; with queue [A, B,
			// C] and data B, A and B are applied and C stays.
			if (answerQueue.Contains(data))
			{
				CommandAnswer a;
				while (answerQueue.TryDequeue(out a))
				{
					doHandleEventData(a);
					if (a == data)
					{
						break;
					}
				}
			}
		}

		private void doHandleEventData(CommandAnswer data)
		{
			if (data != null)
			{
				// The finally block stops the timers and writes the log even if a step throws.
				var timer = new TimerGroup("DesktopAnswerHandler.doHandleEventData");
				try
				{
					if (data.SingleDesktop == "True")
					{
						desktopApp.WindowMode = ApplicationWindowMode.SINGLE;
					}

					if (data.InitialDesktopTag != null)
					{
						desktopApp.WindowManager.ReTag(data.InitialClientDesktopTag, data.InitialDesktopTag, data.XTag);
					}

					// A client-created window that the server has just tagged only has its tag
					// switched. A window opened by the server is built here with the secondary
					// flag and window type of its matching MainWindows entry.
					if (data.NewWindow != null)
					{
						foreach (var window in data.MainWindows)
						{
							if (data.NewWindow.WindowTag == window.Tag)
							{
								if (data.NewWindow.WindowClientTag != null)
								{
									desktopApp.WindowManager.ReTag(data.NewWindow.WindowClientTag, data.NewWindow.WindowTag, data.NewWindow.XTag);
								}
								else
								{
									timer.Start("NewWindow");
									desktopApp.NewWindow(data.NewWindow, window.SecondaryWindow, window.WindowType);
									timer.StopLast();
								}
							}
						}
					}

					// Only windows the manager already holds get changes. Windows flagged
					// CloseDesktop are skipped because handleCloseDesktops closes them at the end.
					foreach (var windowData in data.MainWindows)
					{
						if (desktopApp.WindowManager.HasWindow(windowData.Tag))
						{
							var window = desktopApp.WindowManager.GetWindow(windowData.Tag);
							if (!windowData.CloseDesktop)
							{
								timer.Start("ApplyChanges");
								window.ApplyChanges(windowData, data.getClientShutdownDecision());
								timer.StopLast();
							}
						}
					}

					foreach (MainWindow window in desktopApp.WindowManager)
					{
						// A null RefreshDueToConflicts list triggers no refresh.
						if (data.RefreshDueToConflicts != null && data.RefreshDueToConflicts.Contains(window.ModelBuilder.ModelTag))
						{
							window.CommandManager.Run(new ConflictRefreshCommand(window));
						}
					}

					desktopApp.ApplyChanges(data);

					if (data.NewWindow != null)
					{
						// The window was created or retagged above; the second argument is true
						// only for a server-created window, which has no client tag.
						var window = desktopApp.WindowManager.GetWindow(data.NewWindow.WindowTag);
						timer.Start("PostStartup");
						window.MainView.PostApplicationStartup(data.NewWindow.ShareWithPrimary, data.NewWindow.WindowClientTag == null);
						timer.StopLast();
					}

					// Secondary windows are closed in a first pass and primary ones in a second.
					handleCloseDesktops(data, true);
					handleCloseDesktops(data, false);
				}
				finally
				{
					timer.Stop();
					TimerUtil.GetInstance().UpdateLog(timer, "\n");
				}
			}
		}

		#region Rendering

		public void HandleRendererEventType(int eventType, byte[] bytes)
		{
			// Any unfinished event is replaced by the new one before the first block is fed in.
			incomingRenderEvent = RendererEventFactory.GetInstance().createEvent(eventType);
			HandleRendererDataBlock(bytes);
		}

		public void HandleRendererDataBlock(byte[] bytes)
		{
			if (incomingRenderEvent != null)
			{
				incomingRenderEvent.Deserialize(bytes);
				// Each block, including the final empty one, is deserialized into the event. The
				// field is cleared before HandleEvent, so it is already null if HandleEvent
				// throws.
				if (bytes.Length == 0)
				{
					var event1 = incomingRenderEvent;
					incomingRenderEvent = null;
					desktopApp.RendererEventClientPort.HandleEvent(event1);
				}
			}
		}
		#endregion

		private void handleCloseDesktops(CommandAnswer data, bool secondaryWindows)
		{
			foreach (var mainWindowData in data.MainWindows)
			{
				if (desktopApp.WindowManager.HasWindow(mainWindowData.Tag))
				{
					var window = desktopApp.WindowManager.GetWindow(mainWindowData.Tag);
					if (mainWindowData.CloseDesktop && mainWindowData.SecondaryWindow == secondaryWindows)
					{
						// Count is checked for each window as it closes; if two windows close in
						// one pass, the first is removed and the second, now the last, is
						// force-closed with the shutdown decision.
						if (desktopApp.WindowManager.Count == 1)
						{
							window.MainView.ForceClose(true, data.getClientShutdownDecision());
						}
						else
						{
							desktopApp.WindowManager.RemoveWindow(window.Tag);
							window.MainView.CloseDesktopWindow();
						}
					}
				}
			}
		}

		public void HandleServerCommand(CommandAnswer data)
		{
			// GUI answers are drained later on the dispatcher, NON_GUI answers are applied on a
			// background worker thread, and other values do nothing.
			switch (data.ServerCommand())
			{
				case ServerCommandType.GUI:
					{
						desktopApp.WindowManager.GetDispatcher().BeginInvoke((Action)(() =>
						{
							processAnswerQueue(data);
						}));
					}
					break;
				case ServerCommandType.NON_GUI:
					{
						// Don't block (not even for dialogs, since dialogs are blocked in the javacommunication setting)
						var worker = new System.ComponentModel.BackgroundWorker();
						worker.DoWork += (object s, System.ComponentModel.DoWorkEventArgs e) =>
						{
							doHandleEventData(data);
						};
						worker.RunWorkerAsync();
					}
					break;
			}
		}

		public void HandleConflict(List<NConflict> conflicts)
		{
			// Each window runs a ConflictRefreshCommand through its own command manager.
			foreach (MainWindow window in desktopApp.WindowManager)
			{
				window.CommandManager.Run(new ConflictRefreshCommand(window));
			}
		}

		public void HandleServerLocked(ICommunicationErrorHandler communicationErrorHandler, BridgeCommand command, NServerLockedInfo lockedInfo, bool runAndWait)
		{
			// Only a lock held by this client's own session is reported as a communication error,
			// naming the blocked and the running commands; in every case the lock info is then
			// passed to serverLockedHandler.
			if (lockedInfo.Session == desktopApp.CommandManager.SessionToken)
			{
				communicationErrorHandler.HandleCommunicationException(new Exception("Server is locked while trying to run command " + command.CommandName + ".\n\n" + command.ToCommandString() + "\n" +"Blocking command:" + lockedInfo.RunningCommand));
			}

			serverLockedHandler.Handle(command, lockedInfo, runAndWait);
		}
	}
}
