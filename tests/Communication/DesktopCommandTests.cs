using System;
using System.Collections.Generic;
using System.Threading;
using RallaVik;
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.NData;
using Util;
using Xunit;

namespace Tests.Communication
{
    /// <summary>
    /// The desktop's traffic through the transport, with the server stand-in: the commands it
    /// receives (written out as "COMMAND type channel parameters") and the GUI data it pushes.
    /// </summary>
    public class DesktopCommandTests : SignedInDesktop
    {
        private readonly GuiHandler gui;

        public DesktopCommandTests() : this(new GuiHandler())
        {
        }

        private DesktopCommandTests(GuiHandler gui) : base(gui)
        {
            this.gui = gui;
        }

        [Fact]
        public void ACommandThatMayNotBeSentNeverReachesTheServer()
        {
            var closedView = new DesktopCommand(BridgeCommand.CommandType.VIEW_SHOWN) { ViewClosed = true };
            Assert.Null(manager.RunAndWait(closedView));
            manager.RunAndWait(new DisposeCommand());
            manager.Run(new DesktopCommand(BridgeCommand.CommandType.WIDGET_FOCUS) { Ignored = true });
            manager.RunAndWait(new ExitCommand());

            Assert.Equal("DISPOSE", Received()[0]);
            Assert.Equal(new[] { "EXIT", "EVENT", "{\"ClientShutdownDecision\":\"NOT_DEFINED\"}" }, Received());
        }

        [Fact]
        public void TheGuiDataOfAServerCommandReachesTheHandlersDecoded()
        {
            server.WriteLine(("GUI {'CommandType':'GUI','HasGUIData':'True','MainWindows':[{'Tag':'desktop1','WidgetChanges':[{'ChangeType':'set_value','WidgetType':'text_field','PathTag':'geom1/size','Value':'3[mm]'}],"
                + "'Ribbon':{'Tabs':[{'Type':'NMenu','Tag':'home','Items':[{'Type':'NAction','Tag':'build','Text':'Build All','IsEnabled':true},{'Type':'NMenuSeparator'}]}]},"
                + "'DialogContent':{'Dialog':{'Type':'NQuestionDialog','Question':'Save?','Button':'YES_NO','DefaultAnswer':'NO'}}}]}").Replace('\'', '"'));

            Assert.True(gui.Handled.Wait(10000));
            CommandAnswer answer = gui.Queued[0];
            Assert.Same(answer, gui.Queued[1]);
            Assert.Equal(ServerCommandType.GUI, answer.ServerCommand());
            NMainWindow window = answer.GetMainWindow("desktop1");
            NWidgetChange change = window.WidgetChanges[0];
            Assert.Equal(NWidgetChange.ChangeType.set_value, change.GetChangeType());
            Assert.Equal(NWidgetChange.WidgetType.text_field, change.GetWidgetType());
            Assert.Equal("3[mm]", change.GetValue());
            List<NMenuItem> items = window.Ribbon.Tabs[0].Items;
            Assert.Equal("Build All", Assert.IsType<NAction>(items[0]).Text);
            Assert.IsType<NMenuSeparator>(items[1]);
            NQuestionDialog question = Assert.IsType<NQuestionDialog>(window.DialogContent.GetDialog());
            Assert.Equal(NQuestionDialog.Button.YES_NO, question.GetButton());
            Assert.Equal(NQuestionDialog.Result.NO, question.GetDefaultAnswer());

            // A licence server's notice is a server command without a GUI or window changes.
            gui.Handled.Reset();
            server.WriteLine("GUI {\"LicenseConnection\":{\"EventType\":\"LOST\",\"RunningSelf\":true}}");
            Assert.True(gui.Handled.Wait(10000));
            CommandAnswer notice = gui.Queued[3];
            Assert.Equal(ServerCommandType.NON_GUI, notice.ServerCommand());
            Assert.Equal(NLicenseConnection.EventType.LOST, notice.LicenseConnection.GetEventType());
            Assert.True(notice.LicenseConnection.RunningSelf);
            Assert.Empty(notice.MainWindows);
        }

        [Fact]
        public void ARendererEventOfTheServerReachesTheHandlersAsItsTypeThenItsDataBlocks()
        {
            // The server sends the event's type with its first block, then a block, then the empty block that ends it.
            server.WriteLine("GUI {\"RendererEventType\":7,\"RendererData\":\"AQID\"}");
            server.WriteLine("GUI {\"RendererData\":\"BAU=\"}");
            server.WriteLine("GUI {\"RendererData\":\"\"}");

            Assert.True(gui.RendererEventEnded.Wait(10000));
            Assert.Equal(new[] { "type 7: 1 2 3", "block: 4 5", "block: " }, gui.RendererTraffic);
            Assert.Empty(gui.Queued);
        }

        /// <summary>
        /// A command as the desktop's commands are made, dropped after dispose or for a closed view
        /// where it says so.
        /// </summary>
        sealed class DesktopCommand : BridgeCommand
        {
            public bool Ignored;
            public bool ViewClosed;

            public DesktopCommand(CommandType type)
                : base(type)
            {
            }

            public override bool IgnoreAfterDispose()
            {
                return Ignored;
            }

            public override bool CommandIsSendable(bool disposeCommandSent, DateTime lastErrorTime)
            {
                return base.CommandIsSendable(disposeCommandSent, lastErrorTime) && !ViewClosed;
            }
        }

        /// <summary>
        /// Records the answers queued, the GUI command handled (queued first, as the desktop's
        /// handler needs), and the parts of renderer events.
        /// </summary>
        sealed class GuiHandler : ICommandAnswerHandler
        {
            public readonly List<CommandAnswer> Queued = new List<CommandAnswer>();
            public readonly ManualResetEventSlim Handled = new ManualResetEventSlim();
            public readonly List<string> RendererTraffic = new List<string>();
            public readonly ManualResetEventSlim RendererEventEnded = new ManualResetEventSlim();

            public void QueueAnswer(CommandAnswer data)
            {
                Queued.Add(data);
            }

            public void HandleServerCommand(CommandAnswer data)
            {
                Queued.Add(data);
                Handled.Set();
            }

            public void HandleConnection(CommandAnswer answer) { }
            public void HandleEventData(BridgeCommand command, CommandAnswer data, bool runAndWait) { }
            public void HandleRendererEventType(int eventType, byte[] bytes)
            {
                RendererTraffic.Add("type " + eventType + ": " + string.Join(" ", bytes));
            }

            public void HandleRendererDataBlock(byte[] bytes)
            {
                RendererTraffic.Add("block: " + string.Join(" ", bytes));
                if (bytes.Length == 0)
                    RendererEventEnded.Set();
            }
            public void HandleConflict(List<NConflict> conflicts) { }
            public void HandleServerLocked(ICommunicationErrorHandler communicationErrorHandler, BridgeCommand command, NServerLockedInfo lockedInfo, bool runAndWait) { }
            public void HandleLowPriorityError(BridgeCommand command, Exception exception) { }
        }
    }
}
