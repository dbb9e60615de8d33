/*
 * Drives the desktop's command manager against the test server of the SignedInDesktop base class.
 * Commands sent are read back with Received(), and GUI lines written to the server are pushed to
 * the desktop, decoded and handed to the GuiHandler given to the base. The first test checks which
 * commands are never sent, and the next two check that server JSON decodes into the right answer,
 * window, widget and dialog classes. The last test checks that renderer events reach their own
 * handler methods in order. Each test writes to the server and waits up to ten seconds on one of
 * the handler's events before reading what it recorded.
 */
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

        /// <summary>
        /// The handler is created here and passed on, so the same instance reaches both the base
        /// class and the field. A field initializer could not be passed to the base constructor.
        /// </summary>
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
            // A command for a closed view is not sendable, so RunAndWait returns null without
            // sending anything.
            var closedView = new DesktopCommand(BridgeCommand.CommandType.VIEW_SHOWN) { ViewClosed = true };
            Assert.Null(manager.RunAndWait(closedView));
            manager.RunAndWait(new DisposeCommand());
            // Sent after DISPOSE with IgnoreAfterDispose true, so it is dropped. Run does not wait
            // for it.
            manager.Run(new DesktopCommand(BridgeCommand.CommandType.WIDGET_FOCUS) { Ignored = true });
            manager.RunAndWait(new ExitCommand());

            // DISPOSE is the first command the server sees, so the closed-view command never went
            // out.
            Assert.Equal("DISPOSE", Received()[0]);
            // The next command is EXIT, so the ignored focus command was dropped between the two.
            // EXIT's EVENT carries the client's shutdown decision as JSON.
            Assert.Equal(new[] { "EXIT", "EVENT", "{\"ClientShutdownDecision\":\"NOT_DEFINED\"}" }, Received());
        }

        [Fact]
        public void TheGuiDataOfAServerCommandReachesTheHandlersDecoded()
        {
            // The JSON is written with single quotes for readability, and these become double
            // quotes before it is sent.
            server.WriteLine(("GUI {'CommandType':'GUI','HasGUIData':'True','MainWindows':[{'Tag':'desktop1','WidgetChanges':[{'ChangeType':'set_value','WidgetType':'text_field','PathTag':'geom1/size','Value':'3[mm]'}],"
                + "'Ribbon':{'Tabs':[{'Type':'NMenu','Tag':'home','Items':[{'Type':'NAction','Tag':'build','Text':'Build All','IsEnabled':true},{'Type':'NMenuSeparator'}]}]},"
                + "'DialogContent':{'Dialog':{'Type':'NQuestionDialog','Question':'Save?','Button':'YES_NO','DefaultAnswer':'NO'}}}]}").Replace('\'', '"'));

            Assert.True(gui.Handled.Wait(10000));
            // The desktop queues the answer and then hands the same instance to
            // HandleServerCommand. Each server command therefore adds two entries, here 0 and 1.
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
            // Entries 2 and 3 belong to the notice, and entry 3 is the one added by
            // HandleServerCommand.
            CommandAnswer notice = gui.Queued[3];
            Assert.Equal(ServerCommandType.NON_GUI, notice.ServerCommand());
            Assert.Equal(NLicenseConnection.EventType.LOST, notice.LicenseConnection.GetEventType());
            Assert.True(notice.LicenseConnection.RunningSelf);
            Assert.Empty(notice.MainWindows);

            // One with GUI data and no command type is a GUI one, as it is queued: applied once.
            gui.Handled.Reset();
            server.WriteLine("GUI {\"HasGUIData\":\"True\",\"MainWindows\":[{\"Tag\":\"desktop1\"}]}");
            Assert.True(gui.Handled.Wait(10000));
            // The third command's entries are 4 and 5.
            Assert.Equal(ServerCommandType.GUI, gui.Queued[5].ServerCommand());
        }

        [Fact]
        public void EveryWidgetKindComesDecodedAsItsClassAndAnUnknownOneAsAPlainWidget()
        {
            // One card whose children cover each widget kind, in the order the type list below
            // expects. A formproperty change alongside it fills only part of the form editor's
            // state.
            server.WriteLine(("GUI {'CommandType':'GUI','HasGUIData':'True','MainWindows':[{'Tag':'desktop1',"
                + "'WidgetChanges':[{'ChangeType':'set_value','WidgetType':'formproperty','PathTag':'form1','ViewContainer':'editor1',"
                + "'FormProperty':{'EntityPaths':['form1__b1'],'Xpos':[30],'SelectedCells':[[2,1]]}}],'WidgetAdded':{'ViewContainer':'settings','ViewTag':'geom1',"
                + "'Widget':{'Type':'NCard','Tag':'card1','Title':'Size','CardPackToVisible':true,'Children':["
                + "{'Type':'NButton','BigButton':true,'Icon':{'Name':'build.png'}},{'Type':'NToggleButton','Selected':true},{'Type':'NCheckBox','Text':'Auto'},{'Type':'NRadioButton','Tag':'linear'},"
                + "{'Type':'NCheckBorderPanel','Selected':true,'Children':[{'Type':'NLabel','Text':'Limit'}]},"
                + "{'Type':'NComboBox','Values':['mm','m'],'Descriptions':['Millimetre','Metre'],'Value':'m','IsEditable':true},{'Type':'NListBox','Values':['a','b'],'Selection':[1],'SelectionMode':'MULTIPLE'},"
                + "{'Type':'NLabel','Icon':{'Name':'info.png'}},{'Type':'NHyperlink','Url':'http://localhost/doc'},{'Type':'NDivider','Text':'Mesh'},{'Type':'NEquationLabel','Text':'x^2'},"
                + "{'Type':'NTable','Headers':['Name','On'],'ColumnTypes':['TEXT','BOOLEAN'],'EditableColumns':[false,true],'Content':[['a','True']],'SelectionMode':'SINGLE'},{'Type':'NDisplayTable','IsBlocking':true},"
                + "{'Type':'NTabbedPane','Preload':true,'Tabs':[{'Type':'NAbstractContainer','Tag':'tab1','Children':[{'Type':'NSlider','Minimum':1,'Maximum':5}]}]},"
                + "{'Type':'NCardPack','Children':[{'Type':'NCard','Tag':'card2'}]},{'Type':'NCardStack','Border':true},{'Type':'NSingleCard'},"
                + "{'Type':'NColorPicker','Color':{'Red':255,'Alpha':255}},{'Type':'NProgressBar','Value':40,'Maximum':100},{'Type':'NCanvas3D','TargetAxis':'graphics1'},"
                + "{'Type':'NPaintPanel','Width':200,'Paintables':[{'Type':'NQualityHistogramPainter','PaintableTag':'quality'}]},{'Type':'NFormView','HorizontalMargin':10},{'Type':'NFromANewerServer','Tag':'later'}]}}}]}").Replace('\'', '"'));

            Assert.True(gui.Handled.Wait(10000));
            // The added widget is decoded as its declared class, NCard.
            NCard card = Assert.IsType<NCard>(gui.Queued[0].GetMainWindow("desktop1").WidgetAdded.Widget);
            Assert.Equal("Size", card.Title);
            Assert.True(card.CardPackToVisible);
            List<NWidget> w = card.Children;
            // Children keep their order. The unknown NFromANewerServer comes back as a plain
            // NWidget instead of failing the decode.
            Assert.Equal(new[] { typeof(NButton), typeof(NToggleButton), typeof(NCheckBox), typeof(NRadioButton), typeof(NCheckBorderPanel), typeof(NComboBox), typeof(NListBox),
                typeof(NLabel), typeof(NHyperlink), typeof(NDivider), typeof(NEquationLabel), typeof(NTable), typeof(NDisplayTable), typeof(NTabbedPane),
                typeof(NCardPack), typeof(NCardStack), typeof(NSingleCard), typeof(NColorPicker), typeof(NProgressBar), typeof(NCanvas3D), typeof(NPaintPanel), typeof(NFormView), typeof(NWidget) },
                w.ConvertAll(x => x.GetType()));
            Assert.True(((NButton)w[0]).BigButton && ((NToggleButton)w[1]).Selected && ((NCheckBorderPanel)w[4]).Selected);
            Assert.Equal("build.png", ((NButton)w[0]).Icon.Name);
            Assert.IsType<NLabel>(((NCheckBorderPanel)w[4]).Children[0]);
            NComboBox combo = (NComboBox)w[5];
            Assert.Equal(new[] { "mm", "m" }, combo.Values);
            Assert.Equal("Metre", combo.Descriptions[1]);
            Assert.True(combo.IsEditable);
            Assert.Equal(new[] { 1 }, ((NListBox)w[6]).Selection);
            Assert.Equal("info.png", ((NLabel)w[7]).Icon.Name);
            Assert.Equal("http://localhost/doc", ((NHyperlink)w[8]).Url);
            NTable table = (NTable)w[11];
            Assert.Equal("BOOLEAN", table.ColumnTypes[1]);
            Assert.Equal(new[] { false, true }, table.EditableColumns);
            Assert.Equal("True", table.Content[0][1]);
            Assert.True(((NDisplayTable)w[12]).IsBlocking);
            NTabbedPane pane = (NTabbedPane)w[13];
            Assert.True(pane.Preload);
            // A tab is an NAbstractContainer whose children are decoded recursively, so the slider
            // inside it keeps its type.
            NSlider slider = Assert.IsType<NSlider>(((NAbstractContainer)pane.Tabs[0]).Children[0]);
            Assert.Equal(5, slider.Maximum);
            Assert.Equal("card2", Assert.IsType<NCard>(((NCardPack)w[14]).Children[0]).Tag);
            Assert.True(((NCardStack)w[15]).Border);
            Assert.Equal(255, ((NColorPicker)w[17]).Color.Red);
            Assert.Equal(40, ((NProgressBar)w[18]).Value);
            Assert.Equal("graphics1", ((NCanvas3D)w[19]).TargetAxis);
            // Paintables in a paint panel are decoded by their own Type, here
            // NQualityHistogramPainter.
            Assert.Equal("quality", Assert.IsType<NQualityHistogramPainter>(((NPaintPanel)w[20]).Paintables[0]).PaintableTag);
            Assert.Equal(10, ((NFormView)w[21]).HorizontalMargin);
            // The unknown widget still keeps its Tag.
            Assert.Equal("later", w[22].Tag);

            // The server's state of a form editor comes with a formproperty change; what it leaves out stays null.
            NWidgetChange change = gui.Queued[0].GetMainWindow("desktop1").WidgetChanges[0];
            Assert.Equal(NWidgetChange.WidgetType.formproperty, change.GetWidgetType());
            NFormProperty state = change.FormProperty;
            Assert.Equal(new[] { "form1__b1" }, state.EntityPaths);
            Assert.Equal(new[] { 30 }, state.Xpos);
            Assert.Equal(new[] { 2, 1 }, state.SelectedCells[0]);
            Assert.Null(state.HorizontalMargin);
            Assert.Null(state.SelectedRows);
        }

        [Fact]
        public void ARendererEventOfTheServerReachesTheHandlersAsItsTypeThenItsDataBlocks()
        {
            // The server sends the event's type with its first block, then a block, then the empty block that ends it.
            server.WriteLine("GUI {\"RendererEventType\":7,\"RendererData\":\"AQID\"}");
            server.WriteLine("GUI {\"RendererData\":\"BAU=\"}");
            server.WriteLine("GUI {\"RendererData\":\"\"}");

            // The data is base64 text and arrives as raw bytes: first with the event type, then as
            // plain blocks. The empty last block sets RendererEventEnded.
            Assert.True(gui.RendererEventEnded.Wait(10000));
            Assert.Equal(new[] { "type 7: 1 2 3", "block: 4 5", "block: " }, gui.RendererTraffic);
            // Renderer traffic goes only to the renderer methods, so nothing was queued as an
            // answer.
            Assert.Empty(gui.Queued);
        }

        /// <summary>
        /// A command as the desktop's commands are made, dropped after dispose or for a closed view
        /// where it says so.
        /// </summary>
        sealed class DesktopCommand : BridgeCommand
        {
            /// <summary>
            /// When true, IgnoreAfterDispose tells the manager to drop this command once DISPOSE
            /// has been sent.
            /// </summary>
            public bool Ignored;
            /// <summary>
            /// When true, the command is not sendable, whatever the base class decides.
            /// </summary>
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
                // Both conditions must hold: the base class's rule on dispose and the last error
                // time, and an open view.
                return base.CommandIsSendable(disposeCommandSent, lastErrorTime) && !ViewClosed;
            }
        }

        /// <summary>
        /// Records the answers queued, the GUI command handled (queued first, as the desktop's
        /// handler needs), and the parts of renderer events.
        /// </summary>
        sealed class GuiHandler : ICommandAnswerHandler
        {
            /// <summary>
            /// Every answer in arrival order, from both QueueAnswer and HandleServerCommand. The
            /// tests index into it by that order.
            /// </summary>
            public readonly List<CommandAnswer> Queued = new List<CommandAnswer>();
            /// <summary>
            /// Set by each handled server command; tests reset it before writing the next one.
            /// </summary>
            public readonly ManualResetEventSlim Handled = new ManualResetEventSlim();
            public readonly List<string> RendererTraffic = new List<string>();
            /// <summary>
            /// Set when an empty renderer data block arrives, which ends an event.
            /// </summary>
            public readonly ManualResetEventSlim RendererEventEnded = new ManualResetEventSlim();

            public void QueueAnswer(CommandAnswer data)
            {
                // Adds the answer without setting Handled, so a waiting test wakes only on the
                // server-command call that follows.
                Queued.Add(data);
            }

            public void HandleServerCommand(CommandAnswer data)
            {
                Queued.Add(data);
                // Set after the Add, so a test woken by Wait already finds the answer in the list.
                Handled.Set();
            }

            public void HandleConnection(CommandAnswer answer) { }
            public void HandleEventData(BridgeCommand command, CommandAnswer data, bool runAndWait) { }
            public void HandleRendererEventType(int eventType, byte[] bytes)
            {
                // The bytes are written as decimal numbers separated by spaces, for example "type
                // 7: 1 2 3".
                RendererTraffic.Add("type " + eventType + ": " + string.Join(" ", bytes));
            }

            public void HandleRendererDataBlock(byte[] bytes)
            {
                RendererTraffic.Add("block: " + string.Join(" ", bytes));
                // An empty block is recorded as "block: " and ends the event.
                if (bytes.Length == 0)
                    RendererEventEnded.Set();
            }
            public void HandleConflict(List<NConflict> conflicts) { }
            public void HandleServerLocked(ICommunicationErrorHandler communicationErrorHandler, BridgeCommand command, NServerLockedInfo lockedInfo, bool runAndWait) { }
            public void HandleLowPriorityError(BridgeCommand command, Exception exception) { }
        }
    }
}
