/*
 * Fires renderer events through the MgdRendererEventManager singleton and checks, through a
 * recording callback, which CAD callback calls each CadContext3D turns them into. Events are
 * handled on the context's event thread, so tests wait on the callback's list instead of reading
 * it right after firing. Each test makes its own context with its own axis tag and disposes it at
 * the end. The first test also checks that disposal removes the context's renderer listener and
 * lets no exception escape.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cadcontext;
using mgdeventapi;
using MineLia;
using Rennetor.InventorOneWindowAddIn.Graphics;
using Xunit;

namespace Tests.MineLia
{
    /// <summary>
    /// Renderer events reach the CAD callback through CadContext3D and its event thread, created
    /// as CadMainWindowView.CreateGraphicsContext creates them, registered with the Inventor
    /// add-in's renderer message handler; the test fires the events as the renderer does.
    /// </summary>
    public class CadContext3DTests
    {
        /// <summary>The CAD add-in's callback; records each call.</summary>
        private class Callback : CadCallback
        {
            /// <summary>
            /// Shared by the event thread, which adds to it, and the test thread, which waits on
            /// it; every access locks the list itself.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            private void Add(string call)
            {
                // PulseAll wakes any WaitFor call blocked until the count is reached.
                lock (Calls) { Calls.Add(call); Monitor.PulseAll(Calls); }
            }

            public List<string> WaitFor(int count)
            {
                lock (Calls)
                {
                    // Each wait gives up after five seconds without a new call. A missing call
                    // therefore ends in a shorter list and a failed assertion, not a hung test.
                    while (Calls.Count < count)
                        if (!Monitor.Wait(Calls, 5000))
                            break;
                    // A copy is returned so that calls arriving later from the event thread cannot
                    // change what the test compares.
                    return new List<string>(Calls);
                }
            }

            public override void SetRenderMode(string desktop, int renderMode) { Add("mode " + renderMode); }

            public override void ChangeSelectionFilter(string desktop, int dim) { Add("filter " + dim); }

            public override void HighlightSelected(string desktopTag, int type, int[] partIds, bool flag, int changedDomain, bool clearAll = false)
            {
                Add(string.Format("highlight {0} [{1}] {2} {3} {4}", type, string.Join(",", partIds), flag, changedDomain, clearAll));
            }

            public override void ChangeMouseListener(string desktop, string type) { Add("mouse " + type); }

            public override void SetSymbolsRenderMode(string desktop, bool renderSymbols) { Add("symbols " + renderSymbols); }

            public override void Repaint(string desktop) { Add("repaint '" + desktop + "'"); }
        }

        /// <summary>
        /// Implements both message interfaces, so the same object can go to the provider's local
        /// renderer handler or to a context's HandleContext3DMessage. Its type is always a graphics
        /// notification.
        /// </summary>
        internal class Notification : IContext3DMessage, ILocalRendererMessage
        {
            public MessageTypeContext3D GetMessageType() { return MessageTypeContext3D.GraphicsNotification; }
        }

        static CadContext3DTests()
        {
            // As the Inventor add-in's Desktop button does, before the desktop creates a context.
            CadServiceProvider.CreateInstance(new RendererMessageHandler());
        }

        /// <summary>
        /// Sets the event's type, target kind and target tag, then fires it through the manager
        /// singleton as the renderer would.
        /// </summary>
        private static void Fire(MgdRendererEvent e, MgdRendererEventType type, MgdEventTargetType target, string tag)
        {
            e.RendererEventType = type;
            e.EventTargetType = target;
            e.EventTargetTag = tag;
            MgdRendererEventManager.GetInstance().FireEvent(e);
        }

        /// <summary>
        /// A scene is created under its own tag and then connected to the canvas, whose tag is
        /// empty here. The scene type given at creation decides which render mode the callback is
        /// told.
        /// </summary>
        private static void CreateAndConnect(string scene, MgdSceneType type)
        {
            Fire(new MgdEventCreateScene { SceneTag = scene, SceneType = type }, MgdRendererEventType.MGD_EVT_CREATE_SCENE, MgdEventTargetType.MGD_TARGET_SCENE, scene);
            Fire(new MgdEventConnectScene { SceneTag = scene }, MgdRendererEventType.MGD_EVT_CONNECT_SCENE, MgdEventTargetType.MGD_TARGET_CANVAS, "");
        }

        /// <summary>
        /// Fires a mark-parts event on a scene. The ids are mapped through that scene's data before
        /// reaching the callback, as the first test shows.
        /// </summary>
        private static void Mark(string scene, MgdObjectPartType part, MgdMarkType mark, bool flag, bool all, params int[] ids)
        {
            Fire(new MgdEventMarkParts { PartType = part, GetMarkType = mark, GetMarkFlag = flag, MarkAll = all, GetPartIds = ids },
                MgdRendererEventType.MGD_EVT_MARK_PARTS, MgdEventTargetType.MGD_TARGET_SCENE, scene);
        }

        private static int RendererListeners()
        {
            // The manager keeps its listeners in a private event field, read here by reflection; a
            // null delegate means there are none.
            var listeners = (Delegate)typeof(MgdRendererEventManager).GetField("OnMgdRendererEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(MgdRendererEventManager.GetInstance());
            return listeners == null ? 0 : listeners.GetInvocationList().Length;
        }

        [Fact]
        public void RendererEventsReachTheCadCallback()
        {
            // Counted before the context exists, so the end of the test can check that disposal
            // removed exactly the context's own listener.
            int listeners = RendererListeners();
            var unhandled = new List<object>();
            // Any exception escaping the event thread, for example while it is being stopped, is
            // collected here.
            UnhandledExceptionEventHandler onUnhandled = (s, e) => unhandled.Add(e.ExceptionObject);
            AppDomain.CurrentDomain.UnhandledException += onUnhandled;
            var callback = new Callback();
            var context = new CadContext3D("", "axis1", callback);
            CreateAndConnect("geom1", MgdSceneType.MGD_GEOMETRICENTITYMODE_EVENT);
            Fire(new MgdEventRenderMask { RenderMask = MgdRenderMasks.MGD_RENDER_MESH }, MgdRendererEventType.MGD_EVT_RENDER_MASK, MgdEventTargetType.MGD_TARGET_CANVAS, "");
            Fire(new MgdEventRenderDataGeom { DomainMap = new[] { 4, 7 }, BoundaryMap = new int[0], EdgeMap = new int[0], PointMap = new int[0] },
                MgdRendererEventType.MGD_EVT_MESH_DATA, MgdEventTargetType.MGD_TARGET_SCENE, "geom1");
            // Ids 1 and 0 index the DomainMap {4, 7}, so the callback receives 7 and then 4.
            Mark("geom1", MgdObjectPartType.MGD_SubdomainPart, MgdMarkType.MGD_MarkSelected, true, false, 1, 0);
            Fire(new MgdEventCanvasPickParameters { PickTarget = MgdPickTarget.MGD_PickEdge }, MgdRendererEventType.MGD_EVT_PICK_PARAMETERS, MgdEventTargetType.MGD_TARGET_CANVAS, "");
            Fire(new MgdEventMouseManager { ActionType = MgdMouseManagerAction.MGD_MOUSEBEHAVIOR_ADD }, MgdRendererEventType.MGD_EVT_MOUSE_MANAGER, MgdEventTargetType.MGD_MOUSEMANAGER_EVENT, "");
            Fire(new MgdEventMouseManager { ActionType = MgdMouseManagerAction.MGD_MOUSEBEHAVIOR_REMOVE }, MgdRendererEventType.MGD_EVT_MOUSE_MANAGER, MgdEventTargetType.MGD_MOUSEMANAGER_EVENT, "");
            Fire(new MgdEventGeomOverlayBool { Type = MgdEventOverlayBoolType.MGD_ShowPhysicsMarkers, Flag = true }, MgdRendererEventType.MGD_EVT_GEOM_OVERLAY_BOOL, MgdEventTargetType.MGD_TARGET_SCENE, "geom1");
            // The seven calls from the events above are awaited before the notification, so its
            // repaint lands after them in the list.
            callback.WaitFor(7);
            CadServiceProvider.GetInstance().HandleLocalRendererMessage(new Notification());
            context.Dispose();
            CadServiceProvider.GetInstance().HandleLocalRendererMessage(new Notification());
            AppDomain.CurrentDomain.UnhandledException -= onUnhandled;

            // The renderer's notification reaches the context registered for its canvas, until
            // the context is disposed. Stopping the event thread interrupts its wait; the thread
            // ends without a fault, and the disposed context no longer listens to the renderer.
            Assert.Empty(unhandled);
            Assert.Equal(listeners, RendererListeners());
            // In firing order: connecting the geometry scene gives mode 0 and the mesh render mask
            // gives mode 1. The mark gives the mapped highlight, the edge pick target gives filter
            // 1, the mouse actions give add and remove listener, and the physics markers overlay
            // gives symbols True.
            Assert.Equal(new[] { "mode 0", "mode 1", "highlight 1 [7,4] True 3 False", "filter 1", "mouse addlistener",
                "mouse removelistener", "symbols True", "repaint ''", "repaint ''" }, callback.WaitFor(9));
        }

        [Fact]
        public unsafe void InitContextPointsTheErrorLogAtANonEmptyTarget()
        {
            // initContext points the native error log at a file. The empty name still returns true
            // but keeps the earlier target, read back through the log's native instance.
            Assert.True(CadContext3D.initContext("cad.log"));
            Assert.True(CadContext3D.initContext(""));
            Assert.Equal("cad.log", new string(Module1.ErrorLog_getInstance()->target));
        }

        [Fact]
        public void SceneTypesMarksAndFaultsFollowTheListenersRules()
        {
            var callback = new Callback();
            var context = new CadContext3D("", "axis2", callback);
            // The mesh scene gives mode 2. Connecting the never-created scene two lines below then
            // gives mode 0, the geometry mode.
            CreateAndConnect("mesh1", MgdSceneType.MGD_MESH_EVENT);
            // No scene has the tag unknown; the failure stays inside the event thread and the
            // later events are still handled.
            Fire(new MgdEventSceneAction(), MgdRendererEventType.MGD_EVT_SCENE_ACTION, MgdEventTargetType.MGD_TARGET_SCENE, "unknown");
            Fire(new MgdEventConnectScene { SceneTag = "never created" }, MgdRendererEventType.MGD_EVT_CONNECT_SCENE, MgdEventTargetType.MGD_TARGET_CANVAS, "");
            // mesh1 is no longer the connected scene, so this mark is not forwarded.
            Mark("mesh1", MgdObjectPartType.MGD_EdgePart, MgdMarkType.MGD_MarkSelected, true, false, 5);
            Mark("never created", MgdObjectPartType.MGD_EdgePart, MgdMarkType.MGD_MarkSelected, true, false, 6);
            Mark("never created", MgdObjectPartType.MGD_EdgePart, MgdMarkType.MGD_MarkTypeUndefined, true, false, 7);
            // Marking all with the flag set is dropped. The next mark, which clears, arrives as id
            // -1 with clearAll true.
            Mark("never created", MgdObjectPartType.MGD_PointPart, MgdMarkType.MGD_MarkSelected, true, true);
            Mark("never created", MgdObjectPartType.MGD_PointPart, MgdMarkType.MGD_MarkSelected, false, true);
            Fire(new MgdEventCanvasPickParameters { PickTarget = MgdPickTarget.MGD_PickPlot }, MgdRendererEventType.MGD_EVT_PICK_PARAMETERS, MgdEventTargetType.MGD_TARGET_CANVAS, "");
            // Connecting an empty scene tag ends in a clear of everything, traced as type 0, id
            // -1, domain -1.
            Fire(new MgdEventConnectScene { SceneTag = "" }, MgdRendererEventType.MGD_EVT_CONNECT_SCENE, MgdEventTargetType.MGD_TARGET_CANVAS, "");
            List<string> calls = callback.WaitFor(6);
            context.Dispose();

            // The clear of an unknown scene fails and is logged; the events after it still arrive.
            // A scene that was never created counts as a geometry scene. Marks of another scene, and
            // pick marks, are not forwarded; marking all is forwarded only when it clears.
            Assert.Equal(new[] { "mode 2", "mode 0", "highlight 1 [6] True 1 False", "highlight 1 [-1] False 0 True",
                "filter -1", "highlight 0 [-1] False -1 True" }, calls);
        }

        [Fact]
        public void AnAdditionalRenderHandlerSeesEveryEventAndRepaintsOnceAfterNewData()
        {
            var seen = new List<object>();
            // AdditionalRenderHandler receives every event on the event thread, so its list is
            // locked just as the callback's is.
            var callback = new Callback { AdditionalRenderHandler = e => { lock (seen) seen.Add(e); } };
            var context = new CadContext3D("", "axis3", callback);
            // New draw data for scene s precedes two render events. Only the first render after it
            // is expected to repaint.
            Fire(new MgdEventRenderDataDraw(), MgdRendererEventType.MGD_EVT_DRAW_DATA, MgdEventTargetType.MGD_TARGET_SCENE, "s");
            Fire(new MgdRendererEvent(), MgdRendererEventType.MGD_RENDER_SCENE, MgdEventTargetType.MGD_TARGET_CANVAS, "");
            Fire(new MgdRendererEvent(), MgdRendererEventType.MGD_RENDER_SCENE, MgdEventTargetType.MGD_TARGET_CANVAS, "");
            // All three events must be handled before the notification and the disposal, so any
            // repaint they cause is already recorded.
            Assert.True(SpinWait.SpinUntil(() => { lock (seen) return seen.Count == 3; }, 5000));
            context.HandleContext3DMessage(new Notification());
            context.Dispose();

            // No repaint for the second render, nor for the notification or the disposal.
            Assert.Equal(new[] { "repaint ''" }, callback.WaitFor(1));
        }
    }
}
