using System;
using System.Collections.Generic;
using System.Linq;
using Rennetor.Logging;
using MineLia;


namespace Cadcontext
{
	/// <summary>
	/// This class handles render events from the CAD renderer. 
	/// </summary>
	class CadRenderEventListener
	{
		/// <summary>
		/// One map per dimension, indexed 0 points, 1 edges, 2 boundaries, 3 domains. These match
		/// the changedDomain values passed to the callback.
		/// </summary>
		private const int c_nDomains = 4;

		/// <summary> Indicates if the editor (marked geometry in the desktop) has chaged since the last repaint. </summary>
		private bool m_newDataToRender;

		/// <summary>
		/// The currently connected scene type
		/// </summary>
		private mgdeventapi.MgdSceneType m_connectedSceneType;

		/// <summary>
		/// Thread that handles events. The actual event handling meight not be done in 
		/// this thread
		/// </summary>
		private CadRenderEventThread m_eventThread;

		/// <summary>
		/// The callback object used to perform actions in the CAD view.
		/// </summary>
		private CadCallback m_callBack;
		private string m_desktopTag;
		private string m_canvasTag;

		/// <summary>
		/// Collection of scen maps, used to map virtual dom numbers to the number in the geometry.
		/// </summary>
		private Dictionary<string, Dictionary<int, int>[]> m_sceneMaps;

		/// <summary>
		/// The current virtual dom to geometry real dom mapping
		/// </summary>
		private Dictionary<int, int>[] m_virtualToRealMapping;

		/// <summary>
		/// The current scene tag
		/// </summary>
		private string m_currentScene;

		/// <summary>
		/// a map from scene tags to scene types.
		/// </summary>
		private Dictionary<string, mgdeventapi.MgdSceneType> m_sceneTypes;

		/// <summary>
		/// Indicates if mesh rendering mode is on, otherwise geometry rendering
		/// </summary>
		private bool m_renderMesh;

		/// <summary>
		/// Constructor for <code>CadRenderEventListener</code>
		/// </summary>
        /// <param name="desktopTag">desktop tag</param>
		/// <param name="canvasTag">Tag for the desktop</param>
		/// <param name="callBack_">object for callbacks</param>
        public CadRenderEventListener(string desktopTag, string canvasTag, CadCallback callBack_)
		{
			// Events are only queued on the renderer's side and handled on CadEvtThread, so every
			// callback below runs on that background thread.
			m_callBack = callBack_;
            m_desktopTag = desktopTag;
			m_canvasTag = canvasTag;
			// Stays null until a created scene connects; while it is null, onSelectionChange
			// passes ids through unchanged.
			m_virtualToRealMapping = null;
			m_currentScene = "";
			m_sceneTypes = new Dictionary<string, mgdeventapi.MgdSceneType>();
			m_sceneMaps = new Dictionary<string, Dictionary<int, int>[]>();

			m_eventThread = new CadRenderEventThread("CadEvtThread");
			// The handler is attached before Start and before the subscription, so no queued event
			// is taken without a handler.
			m_eventThread.RenderEventHandler += handleRenderEventWithCatch;
			m_eventThread.Start();

            mgdeventapi.MgdRendererEventManager.GetInstance().OnMgdRendererEvent += new mgdeventapi.MgdRendererEventHandler(CadRenderEventListener_OnMgdRendererEvent);
        }


		void CadRenderEventListener_OnMgdRendererEvent(mgdeventapi.MgdRendererEvent evt)
		{
			// Runs on the renderer's thread; it only enqueues, so callback work never blocks the
			// caller.
			m_eventThread.AddRenderEvent(evt);
		}

		/// <summary>
		/// Stop interrupts the thread and then joins it, so this returns only after the event loop
		/// has ended.
		/// </summary>
		public void Dispose()
		{
			mgdeventapi.MgdRendererEventManager.GetInstance().OnMgdRendererEvent -= CadRenderEventListener_OnMgdRendererEvent;
			if (m_eventThread != null)
				m_eventThread.Stop();
		}

		/// <summary>
		/// handle renderEvent safely, that is, discard exceptions
		/// </summary>
		/// <param name="rendererEvent"></param>
		private void handleRenderEventWithCatch(mgdeventapi.MgdRendererEvent rendererEvent)
		{
			try
			{
				handleRenderEvent(rendererEvent);
				// AdditionalRenderHandler sees each event after the built-in handling. Repaint
				// tracking happens only while it is set: scene events that add or draw data set a
				// flag, and the next canvas MGD_RENDER_SCENE repaints once and clears the flag.
				if (m_callBack.AdditionalRenderHandler != null)
				{
					m_callBack.AdditionalRenderHandler(rendererEvent);

#pragma warning disable 612, 618
					if (m_callBack != null && rendererEvent.EventTargetType == mgdeventapi.MgdEventTargetType.MGD_SCENE_EVENT)
					{
						if (rendererEvent.RendererEventType == mgdeventapi.MgdRendererEventType.MGD_ADD_POINTS || rendererEvent.RendererEventType == mgdeventapi.MgdRendererEventType.MGD_ADD_EDGES || rendererEvent.RendererEventType == mgdeventapi.MgdRendererEventType.MGD_DRAW_MESH || rendererEvent.RendererEventType == mgdeventapi.MgdRendererEventType.MGD_DRAW_GEOMETRY)
						{
							m_newDataToRender = true;
						}
					}

					if (m_callBack != null && rendererEvent.EventTargetType == mgdeventapi.MgdEventTargetType.MGD_CANVAS_EVENT && rendererEvent.RendererEventType == mgdeventapi.MgdRendererEventType.MGD_RENDER_SCENE)
					{
						if (m_newDataToRender)
						{
							m_callBack.Repaint("");
							m_newDataToRender = false;
						}
					}
#pragma warning restore 612, 618
				}
			}
			catch(Exception e)
			{
				// Exceptions are logged by message only, so one bad event does not end the event
				// loop.
				Logger.Log(e.Message);
			}
		}
		/// <summary>
		/// Handle a render event
		/// </summary>
		/// <param name="renderEvent"></param>
		private void handleRenderEvent(mgdeventapi.MgdRendererEvent renderEvent)
		{
			if (m_callBack != null && (renderEvent.EventTargetType == mgdeventapi.MgdEventTargetType.MGD_CANVAS_EVENT && renderEvent.EventTargetTag == m_desktopTag || renderEvent.EventTargetType == mgdeventapi.MgdEventTargetType.MGD_MOUSEMANAGER_EVENT || renderEvent.EventTargetType == mgdeventapi.MgdEventTargetType.MGD_SCENE_EVENT))
			{
				switch (renderEvent.RendererEventType)
				{
#pragma warning disable 612, 618
					// These event types are accepted and ignored.
					case mgdeventapi.MgdRendererEventType.MGD_SET_DIM_PICKING_POINT:
					case mgdeventapi.MgdRendererEventType.MGD_SET_DIM_PICKING_EDGE:
					case mgdeventapi.MgdRendererEventType.MGD_SET_DIM_PICKING_SURFACE:
					case mgdeventapi.MgdRendererEventType.MGD_SET_AUTO_HIGHLIGHT_POINT:
					case mgdeventapi.MgdRendererEventType.MGD_SET_AUTO_HIGHLIGHT_EDGE:
					case mgdeventapi.MgdRendererEventType.MGD_SET_AUTO_HIGHLIGHT_SURFACE:
					case mgdeventapi.MgdRendererEventType.MGD_SET_AUTO_HIGHLIGHT_SOLID:
					case mgdeventapi.MgdRendererEventType.MGD_RENDER_SCENE:
						break;

					case mgdeventapi.MgdRendererEventType.MGD_SET_RENDER_MASK:
						mgdeventapi.MgdEventRenderMask renderMaskEvent = (mgdeventapi.MgdEventRenderMask)renderEvent;
						// m_renderMesh persists across scenes and also decides later connect and
						// draw events.
						m_renderMesh = mgdeventapi.MgdRenderMasks.IsRenderMeshIncluded(renderMaskEvent.RenderMask);
						// If MGD_SOLVING_EVENT is active, don't break to geom mode here
						if (m_renderMesh)
						{
							// With AdditionalRenderHandler set, mode 1 is requested for any
							// connected scene except a solving scene. Without it, mode 1 is
							// requested only for a geometric-entity-mode scene.
							if (m_callBack.AdditionalRenderHandler != null)
							{
								if (m_connectedSceneType != mgdeventapi.MgdSceneType.MGD_SOLVING_EVENT)
								{
									m_callBack.SetRenderMode(m_desktopTag, 1);
								}
							}
							else
							{
								if (m_connectedSceneType == mgdeventapi.MgdSceneType.MGD_GEOMETRICENTITYMODE_EVENT)
								{
									m_callBack.SetRenderMode(m_desktopTag, 1);
								}
							}
						}
						break;
					case mgdeventapi.MgdRendererEventType.MGD_CONNECT_SCENE:
						mgdeventapi.MgdEventConnectScene connectScene = (mgdeventapi.MgdEventConnectScene)renderEvent;
						m_currentScene = connectScene.SceneTag;
						// Connecting an unknown scene keeps the previous mapping.
						if (m_sceneMaps.ContainsKey(m_currentScene))
						{
							m_virtualToRealMapping = m_sceneMaps[m_currentScene];
						}

						// An empty tag disconnects: markings are cleared and m_connectedSceneType
						// keeps its previous value.
						if (connectScene.SceneTag == "")
						{
							clearMarking();
						}
						else
						{
							// A scene never seen in MGD_CREATE_SCENE is treated as a geometry
							// scene. Mesh scenes get mode 2; geometric-entity-mode scenes get 1
							// with mesh rendering and 0 without; all others get 0.
							mgdeventapi.MgdSceneType sceneType = mgdeventapi.MgdSceneType.MGD_GEOMETRY_EVENT;
							if (m_sceneTypes.ContainsKey(connectScene.SceneTag))
							{
								sceneType = m_sceneTypes[connectScene.SceneTag];
							}

							// Keep track of connected scene type to make sure that not to break a solving scene when a render mask event is ejected by the solution module.
							m_connectedSceneType = sceneType;

							if (sceneType == mgdeventapi.MgdSceneType.MGD_MESH_EVENT)
							{
								m_callBack.SetRenderMode(m_desktopTag, 2);
							}
							else if (sceneType == mgdeventapi.MgdSceneType.MGD_GEOMETRICENTITYMODE_EVENT)
							{
								if (m_renderMesh)
								{
									m_callBack.SetRenderMode(m_desktopTag, 1);
								}
								else
								{
									m_callBack.SetRenderMode(m_desktopTag, 0);
								}
							}
							else
							{
								m_callBack.SetRenderMode(m_desktopTag, 0);
							}
						}
						break;
					case mgdeventapi.MgdRendererEventType.MGD_CREATE_SCENE:
						mgdeventapi.MgdEventCreateScene createScene = (mgdeventapi.MgdEventCreateScene)renderEvent;
						// A repeated create keeps the first scene type and the existing maps.
						if (!m_sceneTypes.ContainsKey(createScene.SceneTag))
						{
							m_sceneTypes.Add(createScene.SceneTag, createScene.SceneType);
						}

						if (!m_sceneMaps.ContainsKey(createScene.SceneTag))
						{
							// Four empty maps, one per dimension index 0 to 3.
							List<Dictionary<int, int>> maps = new List<Dictionary<int, int>>(c_nDomains);
							for (int i = 0; i < c_nDomains; ++i)
							{
								maps.Add(new Dictionary<int, int>());
							}
							m_sceneMaps.Add(createScene.SceneTag, maps.ToArray());
						}
						break;
					case mgdeventapi.MgdRendererEventType.MGD_DESTROY_SCENE:
						mgdeventapi.MgdEventDestroyScene destroyScene = ((mgdeventapi.MgdEventDestroyScene)renderEvent);
						// If this was the current scene, m_virtualToRealMapping keeps referring to
						// the removed arrays until another known scene connects.
						m_sceneTypes.Remove(destroyScene.EventTargetTag);
						m_sceneMaps.Remove(destroyScene.EventTargetTag);
						break;
					case mgdeventapi.MgdRendererEventType.MGD_SET_PICK_TARGET:
						mgdeventapi.MgdPickTarget target = ((mgdeventapi.MgdEventCanvasPickParameters)renderEvent).PickTarget;
						// Stays -1 for any pick target other than point, edge, surface or solid.
						int sel = -1;
						switch (target)
						{
							case mgdeventapi.MgdPickTarget.MGD_PICK_POINT:
								sel = 0;
								break;
							case mgdeventapi.MgdPickTarget.MGD_PICK_EDGE:
								sel = 1;
								break;
							case mgdeventapi.MgdPickTarget.MGD_PICK_SURFACE:
								sel = 2;
								break;
							case mgdeventapi.MgdPickTarget.MGD_PICK_SOLID:
								sel = 3;
								break;
							default:
								break;
						}
						m_callBack.ChangeSelectionFilter(m_desktopTag, sel);
						break;
					case mgdeventapi.MgdRendererEventType.MGD_MARK_PARTS:
						mgdeventapi.MgdEventMarkParts markParts = (mgdeventapi.MgdEventMarkParts)renderEvent;

						// Check that the event is targeted at the current scene
						if (markParts.EventTargetTag == m_currentScene)
						{
							switch (markParts.PartType)
							{
								case mgdeventapi.MgdObjectPartType.MGD_POINT_ID:
									if (markParts.MarkAll)
									{
										markAll(markParts.GetMarkType, markParts.GetMarkFlag, 0);
									}
									else
									{
										onSelectionChange(markParts.GetMarkType, markParts.GetPartIds, markParts.GetMarkFlag, 0);
									}
									break;
								case mgdeventapi.MgdObjectPartType.MGD_EDGE_ID:
									if (markParts.MarkAll)
									{
										markAll(markParts.GetMarkType, markParts.GetMarkFlag, 1);
									}
									else
									{
										onSelectionChange(markParts.GetMarkType, markParts.GetPartIds, markParts.GetMarkFlag, 1);
									}
									break;
								case mgdeventapi.MgdObjectPartType.MGD_BOUNDARY_ID:
									if (markParts.MarkAll)
									{
										markAll(markParts.GetMarkType, markParts.GetMarkFlag, 2);
									}
									else
									{
										onSelectionChange(markParts.GetMarkType, markParts.GetPartIds, markParts.GetMarkFlag, 2);
									}
									break;
								case mgdeventapi.MgdObjectPartType.MGD_DOMAIN_ID:
									if (markParts.MarkAll)
									{
										markAll(markParts.GetMarkType, markParts.GetMarkFlag, 3);
									}
									else
									{
										onSelectionChange(markParts.GetMarkType, markParts.GetPartIds, markParts.GetMarkFlag, 3);
									}
									break;
								// Applies markAll to every dimension, 0 through 3.
								case mgdeventapi.MgdObjectPartType.MGD_ALL_OBJECTS:
									for (int i = 0; i < c_nDomains; ++i)
									{
										markAll(markParts.GetMarkType, markParts.GetMarkFlag, i);
									}
									break;
							}
						}
						break;
					case mgdeventapi.MgdRendererEventType.MGD_DRAW_GEOMETRY:
						try
						{
							mgdeventapi.MgdEventRenderDataDraw drawEvent = (mgdeventapi.MgdEventRenderDataDraw)renderEvent;
							for (int i = 0; i < c_nDomains; ++i)
							{
								// Maps are cleared first because Dictionary.Add throws on a
								// repeated key. Geometry maps are identities; for example, 3
								// solids give 0→0, 1→1, 2→2 in map 3.
								m_sceneMaps[drawEvent.EventTargetTag][i].Clear();
							}
							mgdeventapi.MgdEventRenderDataDrawGeom geomEvent = (mgdeventapi.MgdEventRenderDataDrawGeom)drawEvent;
							for (int i = 0; i < geomEvent.Solids.Count(); ++i)
							{
								m_sceneMaps[geomEvent.EventTargetTag][3].Add(i, i);
							}

							for (int i = 0; i < geomEvent.Sheets.Count(); ++i)
							{
								m_sceneMaps[geomEvent.EventTargetTag][2].Add(i, i);
							}

							for (int i = 0; i < geomEvent.Curves.Count(); ++i)
							{
								m_sceneMaps[geomEvent.EventTargetTag][1].Add(i, i);
							}

							for (int i = 0; i < geomEvent.Points.Count(); ++i)
							{
								m_sceneMaps[geomEvent.EventTargetTag][0].Add(i, i);
							}
						}
						catch (Exception)
						{
						}

						// Runs even if filling the maps failed part way. Mode 0 is requested
						// unless mesh rendering is on.
						if (!m_renderMesh)
						{
							m_callBack.SetRenderMode(m_desktopTag, 0);
						}
						break;
					case mgdeventapi.MgdRendererEventType.MGD_DRAW_MESH:
						try
						{
							mgdeventapi.MgdEventRenderDataGeom d = (mgdeventapi.MgdEventRenderDataGeom)renderEvent;
							for (int i = 0; i < c_nDomains; ++i)
							{
								m_sceneMaps[d.EventTargetTag][i].Clear();
							}
							// Virtual index i maps to DomainMap[i]; for example, DomainMap {4, 7}
							// gives 0→4 and 1→7.
							for (int i = 0; i < d.DomainMap.Count(); ++i)
							{
								m_sceneMaps[d.EventTargetTag][3].Add(i, d.DomainMap[i]);
							}

							for (int i = 0; i < d.BoundaryMap.Count(); ++i)
							{
								m_sceneMaps[d.EventTargetTag][2].Add(i, d.BoundaryMap[i]);
							}

							for (int i = 0; i < d.EdgeMap.Count(); ++i)
							{
								m_sceneMaps[d.EventTargetTag][1].Add(i, d.EdgeMap[i]);
							}

							for (int i = 0; i < d.PointMap.Count(); ++i)
							{
								m_sceneMaps[d.EventTargetTag][0].Add(i, d.PointMap[i]);
							}
						}
						catch (Exception)
						{
						}

						if (!m_renderMesh)
						{
							m_callBack.SetRenderMode(m_desktopTag, 0);
						}
						break;
					case mgdeventapi.MgdRendererEventType.MGD_CLEAR_SCENE:
						for (int i = 0; i < c_nDomains; ++i)
						{
							// A scene tag that was never created throws KeyNotFoundException,
							// which handleRenderEventWithCatch logs.
							m_sceneMaps[renderEvent.EventTargetTag][i].Clear();
						}
						break;
					case mgdeventapi.MgdRendererEventType.MGD_MOUSEMANAGER_ADD:
						// Only add and remove actions are forwarded, as "addlistener" and
						// "removelistener"; other actions are ignored.
						if (((mgdeventapi.MgdEventMouseManager)renderEvent).ActionType == mgdeventapi.MgdMouseManagerAction.MGD_ADD_MANAGER)
						{
							m_callBack.ChangeMouseListener(m_desktopTag, "addlistener");
						}
						else if (((mgdeventapi.MgdEventMouseManager)renderEvent).ActionType == mgdeventapi.MgdMouseManagerAction.MGD_REMOVE_MANAGER)
						{
							m_callBack.ChangeMouseListener(m_desktopTag, "removelistener");
						}
						break;
							case mgdeventapi.MgdRendererEventType.MGD_GEOMOVERLAYBOOLEAN:
						// Only the symbol-rendering overlay flag is forwarded.
						if (((mgdeventapi.MgdEventGeomOverlayBool)renderEvent).Type == mgdeventapi.MgdEventOverlayBoolType.MGD_GEOMOVERLAY_SYMBOLRENDERING)
						{
							m_callBack.SetSymbolsRenderMode(m_desktopTag, ((mgdeventapi.MgdEventGeomOverlayBool)renderEvent).Flag);
						}
						break;
#pragma warning restore 612, 618
				}
			}
		}

		/// <summary>
		/// Mark all items of a specific type
		/// </summary>
		/// <param name="markingType">the type to mark, typically MGD_MARK_TYPE_SELECT </param>
		/// <param name="flag">true if the marking flag should be set, false if the flag should be removed</param>
		/// <param name="changedDomain">the domain type that is affected by the plugin</param>
		private void markAll(mgdeventapi.MgdMarkType markingType, bool flag, int changedDomain)
		{
			// Only unmarking is forwarded; marking all with flag true does nothing here. The ids
			// {-1} with clearAll true clear every part of this marking type in the given
			// dimension.
			if (!flag)
			{
				m_callBack.HighlightSelected(m_desktopTag, (int)markingType, new int[] { -1 }, flag, changedDomain, true);
			}
		}

		/// <summary>
		/// React on marking state changes
		/// </summary>
		/// <param name="markingType">the type to mark, typically MGD_MARK_TYPE_SELECT </param>
		/// <param name="partIds">the ids of the items that has been marked/unmarked</param>
		/// <param name="flag">true if the marking flag should be set, false if the flag should be removed</param>
		/// <param name="changedDomain">the domain type that is affected by the plugin</param>
		private void onSelectionChange(mgdeventapi.MgdMarkType markingType, int[] partIds, bool flag, int changedDomain)
		{
			if (changedDomain >= 0)
			{
				// Pick marks are never forwarded; only the other marking types reach the callback.
				if (markingType != mgdeventapi.MgdMarkType.MGD_MARK_TYPE_PICK)
				{
					if (m_virtualToRealMapping != null)
					{
						// An empty map means no draw event filled this dimension, so ids pass
						// unchanged. Ids are rewritten in the caller's array. An id with no entry
						// throws KeyNotFoundException, which drops the whole mark event.
						if(m_virtualToRealMapping[changedDomain].Count != 0)
						{
							for (int i = 0; i < partIds.Length; ++i)
							{
								partIds[i] = m_virtualToRealMapping[changedDomain][partIds[i]];
							}
						}
					}
					m_callBack.HighlightSelected(m_desktopTag, (int)markingType, partIds, flag, changedDomain);
				}
			}
		}

		/// <summary>
		/// Clear all marking in the OpenGL renderer. If nothing else has been loaded into the renderer this should equal a clear screen.
		/// </summary>
		private void clearMarking()
		{
			// Marking type 0 with dimension -1 and clearAll true clears every entity carrying that
			// marking.
			m_callBack.HighlightSelected(m_desktopTag, 0, new int[] { -1 }, false, -1, true);
		}
	}
}
