/*
 * Declares the numeric codes that the renderer event interface exchanges: event kinds, event
 * targets, scene and scene-action types, plot, plot-object, plot-data and style kinds, pick
 * targets, object parts, marks and mouse-manager actions. It also declares the handler delegate
 * that receives a renderer event. Nothing here holds state or runs code, so the numbers themselves
 * are the contract between senders and receivers. Many enums give a second name to an existing
 * member, and the two names share one value. Several enums add members numbered past their
 * undefined sentinel, so the sentinel's own number does not change.
 */
namespace mgdeventapi
{
	/// <summary>
	/// Part kinds run from points (1) to subdomains (4). MgdPickTarget numbers the same things
	/// differently, with a point at 5 and a subdomain at 2, so casting a value between the two
	/// enums does not keep its meaning.
	/// </summary>
	public enum MgdObjectPartType
	{
		MGD_UndefinedPartType						= 0,
		MGD_PointPart								= 1,
		MGD_EdgePart								= 2,
		MGD_FacePart								= 3,
		MGD_SubdomainPart							= 4,
		/// <summary>
		/// MGD_AllParts (5) is a code of its own, not a combination of bits, because the enum has
		/// no Flags attribute and its values are consecutive.
		/// </summary>
		MGD_AllParts								= 5,
		// The names 008 uses.
		MGD_POINT_ID = MGD_PointPart, MGD_EDGE_ID = MGD_EdgePart, MGD_BOUNDARY_ID = MGD_FacePart,
		MGD_DOMAIN_ID = MGD_SubdomainPart, MGD_ALL_OBJECTS = MGD_AllParts
	}
	
	public enum MgdPickTarget
	{
		/// <summary>
		/// MGD_PickNothing is 0, so a field of this type that is never set picks nothing.
		/// </summary>
		MGD_PickNothing			=	0,
		MGD_PickObject			=	1,
		MGD_PickSubdomain		=	2,
		MGD_PickBoundary		=	3,
		MGD_PickEdge			=	4,
		MGD_PickPoint			=	5,
		MGD_PickPlot			=	6,
		MGD_PickOverlay			=	7,
		MGD_PickDiagramEntity	=	8,
		// The names 008 uses.
		MGD_PICK_POINT = MGD_PickPoint, MGD_PICK_EDGE = MGD_PickEdge, MGD_PICK_SURFACE = MGD_PickBoundary,
		MGD_PICK_SOLID = MGD_PickSubdomain
	}
	
	/// <summary>
	/// No values are written, so the members count up from 0 in order: MGD_MarkSelected is 1 and
	/// MGD_MarkFeatureLastNr is 8. Because the alias at the end also equals 0, a switch cannot list
	/// it and MGD_MarkTypeUndefined as separate cases, and Enum.ToString on 0 may return either
	/// name.
	/// </summary>
	public enum MgdMarkType
	{
		MGD_MarkTypeUndefined		,		
		MGD_MarkSelected			,
		MGD_MarkLocked				,
		MGD_MarkSuppressed			,
		MGD_MarkUnpickable			,
		MGD_MarkFeature1			,
		MGD_MarkFeature2			,
		MGD_MarkFeature3			,
		MGD_MarkFeatureLastNr		,
		// The name 008 uses for the marks of picking, which it never forwards (another name of 0).
		MGD_MARK_TYPE_PICK = MGD_MarkTypeUndefined
	}
	
	/// <summary>
	/// This enum has no access modifier, so it is internal to its assembly. Its six members take 0
	/// to 5 in the same order as MgdObjectType3D, so a cast between the two maps each member to the
	/// one in the same position; for example, MGD_Curve3D (3) maps to MGD_CURVE.
	/// </summary>
	enum MgdGeomType // equal to MgObjectType3D
	{
		MGD_General3D			,
		MGD_Solid3D				,
		MGD_Face3D				,
		MGD_Curve3D				,
		MGD_Point3D				,
		MGD_UnDefined			
	}
	
	public enum MgdObjectType3D // equal to MgGeomType
	{
		MGD_GENERAL				,
		MGD_SOLID				,
		MGD_FACE				,
		MGD_CURVE				,
		MGD_POINT				,
		MGD_UNDEFINED			
	}
	
	public enum MgdMouseManagerAction
	{
		/// <summary>
		/// Zero means no action, so an unset field reads as undefined rather than as add.
		/// </summary>
		MGD_UNDEFINED_MOUSE_MANAGER_ACTION						= 0,
		MGD_MOUSEBEHAVIOR_ADD									= 1,
		MGD_MOUSEBEHAVIOR_REMOVE								= 2,
		MGD_MOUSEBEHAVIOR_MODIFY								= 3,
		// The names 008 uses.
		MGD_ADD_MANAGER = MGD_MOUSEBEHAVIOR_ADD, MGD_REMOVE_MANAGER = MGD_MOUSEBEHAVIOR_REMOVE
	}
	
	public enum MgdDataCarrierType
	{
		MGD_GEOM												= 0,
		MGD_MESH												= 1,
		MGD_POST												= 2,
		MGD_UNDEFINED											= 3
	}
	
	public enum MgdRenderDataAction
	{
		MGD_UNDEFINED_DATA_ACTION								= 0,
		MGD_ADD_RENDER_DATA										= 1,
		MGD_UPDATE_RENDER_DATA									= 2
	}
	
	public enum MgdRenderMeshType
	{
		MeshTypeEdge3D											= 0,
		MeshTypeBoundary3D										= 1,
		MeshTypeUnDefined										= 2
	}
	
	public enum MgdEventOverlayBoolType
	{
		MGD_UNDEFINED_TYPE										= 0,
		MGD_ShowPhysicsMarkers									= 1,
		// The name 008 uses.
		MGD_GEOMOVERLAY_SYMBOLRENDERING = MGD_ShowPhysicsMarkers
	}
	
	/// <summary>
	/// Values 0 to 25 are the event kinds proper and 26 marks undefined. The names at the end
	/// either reuse those numbers or take 27 to 34.
	/// </summary>
	public enum MgdRendererEventType
	{
		MGD_EVT_CREATE_SCENE                                    = 0,
		MGD_EVT_DESTROY_SCENE                                   = 1,
		MGD_EVT_CONNECT_SCENE									= 2,
		MGD_EVT_SCENE_ACTION									= 3,
		MGD_EVT_CREATE_PLOT                                     = 4,
		MGD_EVT_REMOVE_PLOT                                     = 5,
		MGD_EVT_FILL_PLOT                                       = 6,
		MGD_EVT_FILL_PLOT_INTERACTIVE                           = 7,
		MGD_EVT_PLOT_STYLE                                      = 8,
		MGD_EVT_PLOTGROUP_STYLE									= 9,
		MGD_EVT_MESH_DATA										= 10,
		MGD_EVT_GEOM_DATA										= 11,
		MGD_EVT_DRAW_DATA										= 12,
		MGD_EVT_DRAW_GEOM_DATA_REMOVE							= 13,
		MGD_EVT_GEOM_OVERLAY_BOOL								= 14,
		MGD_EVT_GEOM_OVERLAY_MARKER_IMAGE						= 15,
		MGD_EVT_GEOM_OVERLAY_PHYSICS_MARKER						= 16,
		MGD_EVT_GEOM_OVERLAY_PHYSICS_CSYST_BOUND				= 17,
		MGD_EVT_GEOM_OVERLAY_PHYSICS_CSYST						= 18,
		MGD_EVT_GEOM_OVERLAY_PHYSICS_CONNECTOR					= 19,
		MGD_EVT_GEOM_OVERLAY_PHYSICS_PLANES						= 20,
		MGD_EVT_MARK_OBJECTS									= 21,
		MGD_EVT_MARK_PARTS										= 22,
		MGD_EVT_PICK_PARAMETERS									= 23,
		MGD_EVT_MOUSE_MANAGER									= 24,
		MGD_EVT_RENDER_MASK										= 25,
		/// <summary>
		/// A check that treats values at or above this sentinel as unknown would also reject the
		/// kinds from 27 to 34 below.
		/// </summary>
		MGD_EVT_UNDEFINED										= 26,
		// The kinds 008 handles besides, numbered after the sentinel, whose number stays.
		MGD_RENDER_SCENE										= 27,
		MGD_SET_DIM_PICKING_POINT								= 28,
		MGD_SET_DIM_PICKING_EDGE								= 29,
		MGD_SET_DIM_PICKING_SURFACE								= 30,
		MGD_SET_AUTO_HIGHLIGHT_POINT							= 31,
		MGD_SET_AUTO_HIGHLIGHT_EDGE								= 32,
		MGD_SET_AUTO_HIGHLIGHT_SURFACE							= 33,
		MGD_SET_AUTO_HIGHLIGHT_SOLID							= 34,
		// The names 008 uses; points and edges both come as draw data.
		MGD_CREATE_SCENE = MGD_EVT_CREATE_SCENE, MGD_DESTROY_SCENE = MGD_EVT_DESTROY_SCENE,
		MGD_CONNECT_SCENE = MGD_EVT_CONNECT_SCENE, MGD_CLEAR_SCENE = MGD_EVT_SCENE_ACTION,
		MGD_DRAW_MESH = MGD_EVT_MESH_DATA, MGD_DRAW_GEOMETRY = MGD_EVT_GEOM_DATA,
		/// <summary>
		/// MGD_ADD_POINTS and MGD_ADD_EDGES are both 12, so this value alone cannot tell them
		/// apart, and a switch can carry only one of the two as a case label.
		/// </summary>
		MGD_ADD_POINTS = MGD_EVT_DRAW_DATA, MGD_ADD_EDGES = MGD_EVT_DRAW_DATA,
		MGD_GEOMOVERLAYBOOLEAN = MGD_EVT_GEOM_OVERLAY_BOOL, MGD_MARK_PARTS = MGD_EVT_MARK_PARTS,
		MGD_SET_PICK_TARGET = MGD_EVT_PICK_PARAMETERS, MGD_MOUSEMANAGER_ADD = MGD_EVT_MOUSE_MANAGER,
		MGD_SET_RENDER_MASK = MGD_EVT_RENDER_MASK,
		// The names 017 uses.
		NewPlot = MGD_EVT_CREATE_PLOT, RemovePlot = MGD_EVT_REMOVE_PLOT, SceneAction = MGD_EVT_SCENE_ACTION,
		FillPlots = MGD_EVT_FILL_PLOT, FillPlotsInteractive = MGD_EVT_FILL_PLOT_INTERACTIVE,
		SetPlotStyle = MGD_EVT_PLOT_STYLE, SetPlotGroupStyle = MGD_EVT_PLOTGROUP_STYLE
	};
	
	
	public enum MgdPlotDataType
	{
		MGD_Color					= 0,
		/// <summary>
		/// The axis groups are consecutive, so a component can be reached by offset with
		/// MgdDirection: MGD_DeformX + (int)MGD_Y gives 2, MGD_DeformY, and MGD_VectorX +
		/// (int)MGD_Z gives 9, MGD_VectorZ.
		/// </summary>
		MGD_DeformX					= 1,
		MGD_DeformY					= 2,
		MGD_DeformZ					= 3,
		MGD_Height					= 4,
		MGD_Radius					= 5,
		MGD_Filter					= 6,
		MGD_VectorX					= 7,
		MGD_VectorY					= 8,
		MGD_VectorZ					= 9,
		/// <summary>
		/// The nine matrix entries are laid out row by row starting at 10, so entry (r, c) is 10 +
		/// 3(r-1) + (c-1). For row 2, column 3 that is 10 + 3 + 2 = 15, which is MGD_Matrix23.
		/// </summary>
		MGD_Matrix11				= 10,
		MGD_Matrix12				= 11,
		MGD_Matrix13				= 12,
		MGD_Matrix21				= 13,
		MGD_Matrix22				= 14,
		MGD_Matrix23				= 15,
		MGD_Matrix31				= 16,
		MGD_Matrix32				= 17,
		MGD_Matrix33				= 18,
		MGD_IsoLevel				= 19,
		MGD_Mesh					= 20,
		MGD_Size					= 21,
		MGD_Undefined				= 22
	}
	
	
	/// <summary>
	/// Values 0 to 7 name the type of a style value and 8 is undefined. The group names at 9 to 17
	/// follow in the same enum, so a value of this type may be either a value type or a group.
	/// </summary>
	public enum MgdPlotStyleType
	{
		MGD_PlotStyle_Boolean		= 0,
		MGD_PlotStyle_Double		= 1,
		MGD_PlotStyle_ColorTable	= 2,
		MGD_PlotStyle_DoubleArray	= 3,
		MGD_PlotStyle_Integer		= 4,
		MGD_PlotStyle_String		= 5,
		MGD_PlotStyle_StringArray	= 6,
		MGD_PlotStyle_Void			= 7,
		MGD_PlotStyle_Undefined		= 8,
		// The plot-style groups 017 names.
		AllColorTables = 9, ArrowElements = 10, Contour = 11, DbNone = 12, IsoSlice = 13,
		ParticleProperties = 14, Surface = 15, Volume = 16, WireFrame = 17
	}
	
	
	public enum MgdPlotGroupStyleType
	{
		MGD_PlotGroupStyle_Double		= 0,
		MGD_PlotGroupStyle_DoubleMatrix	= 1,
		MGD_PlotGroupStyle_String		= 2,
		MGD_PlotGroupStyle_Void			= 3,
		MGD_PlotGroupStyle_Undefined	= 4
	}
	
	
	/// <summary>
	/// MgdPlotType and MgdPlotObjectType share some numbers but not their order. Both give 4 to a
	/// contour, yet 9 is MGD_PlotEdge3D here and MGD_Edge2DTube there, so a value cannot be cast
	/// between them.
	/// </summary>
	public enum MgdPlotType
	{
		MGD_PlotArrow2D         =  0,
		MGD_PlotArrow3D         =  1,
		MGD_PlotComet2D         =  2,
		MGD_PlotComet3D         =  3,
		MGD_PlotContour         =  4,
		MGD_PlotCoordSys2D      =  5,
		MGD_PlotCoordSys3D      =  6,
		MGD_PlotDomainMesh3D    =  7,
		MGD_PlotEdge2D          =  8,
		MGD_PlotEdge3D          =  9,
		MGD_PlotGraph           = 10,
		MGD_PlotGraphFilled     = 11,
		MGD_PlotInteractive     = 12,
		MGD_PlotIsoInteractive3D= 13,
		MGD_PlotIsoSurface3D    = 14,
		MGD_PlotMesh2D          = 15,
		MGD_PlotMesh3D          = 16,
		MGD_PlotPointLabel2D    = 17,
		MGD_PlotPointLabel3D    = 18,
		MGD_PlotPrincipal2D     = 19,
		MGD_PlotPrincipal3D     = 20,
		MGD_PlotRibbon3D        = 21,
		MGD_PlotSlice3D         = 22,
		MGD_PlotSphere2D        = 23,
		MGD_PlotSphere3D        = 24,
		MGD_PlotSurface2D       = 25,
		MGD_PlotSurface3D       = 26,
		MGD_PlotTube2D          = 27,
		MGD_PlotTube3D          = 28,
		MGD_PlotVolume3D        = 29,
		MGD_PlotUnknown         = 30
	}
	
	
	/// <summary>
	/// This enum lists variants that MgdPlotType does not separate, such as 2D and 3D contours and
	/// tube or ribbon edges, so it keeps its own sequence ending at MGD_Invalid (30).
	/// </summary>
	public enum MgdPlotObjectType
	{
		MGD_Arrow2D						=  0,
		MGD_Arrow3D						=  1,
		MGD_Comet2D						=  2,
		MGD_Comet3D						=  3,
		MGD_Contour2D					=  4,
		MGD_Contour3D					=  5,
		MGD_CoordSys2D					=  6,
		MGD_CoordSys3D					=  7,
		MGD_Edge2D						=  8,
		MGD_Edge2DTube					=  9,
		MGD_Edge3D						= 10,
		MGD_Edge3DRibbon				= 11,
		MGD_Edge3DTube					= 12,
		MGD_Graph						= 13,
		MGD_GraphFilled					= 14,
		MGD_Interactive					= 15,
		MGD_Isosurface					= 16,
		MGD_IsosurfaceInteractive		= 17,
		MGD_MaxMin2D					= 18,
		MGD_MaxMin3D					= 19,
		MGD_Mesh2D						= 20,
		MGD_Mesh3D						= 21,
		MGD_Principal2D					= 22,
		MGD_Principal3D					= 23,
		MGD_Slice						= 24,
		MGD_Sphere2D					= 25,
		MGD_Sphere3D					= 26,
		MGD_Surface2D					= 27,
		MGD_Surface3D					= 28,
		MGD_Volume3D					= 29,
		MGD_Invalid						= 30
	}
	
	
	public enum MgdEventTargetType
	{
		MGD_TARGET_UNDEFINED	= 0,
		MGD_TARGET_SCENE		= 1,
		MGD_TARGET_CANVAS		= 2,
		MGD_TARGET_GLOBAL		= 3,
		MGD_TARGET_STATUS		= 4,
		/// <summary>
		/// MGD_MOUSEMANAGER_EVENT is a target value of its own, 5, placed after the status target.
		/// </summary>
		MGD_MOUSEMANAGER_EVENT	= 5,
		// The names 008 uses.
		MGD_SCENE_EVENT = MGD_TARGET_SCENE, MGD_CANVAS_EVENT = MGD_TARGET_CANVAS
		}
	
	public enum MgdSceneType
	{
		MGD_SCENE_DRAW_1D			= 0,		//for draw scene in 1D
		MGD_SCENE_DRAW_2D			= 1,		//for draw scene in 2D
		MGD_SCENE_DRAW_3D			= 2,		//for draw scene in 3D
		MGD_SCENE_GEOM_1D			= 3,		//for geom scene in 1D
		MGD_SCENE_GEOM_2D			= 4,		//for geom scene in 2D
		MGD_SCENE_GEOM_3D			= 5,		//for geom scene in 3D
		MGD_SCENE_POST_GRAPH		= 6,		//for post scene in 2d Graph
		MGD_SCENE_POST_POLAR		= 7,		//for post scene in 2d Polar
		MGD_SCENE_POST_SMITH		= 8,		//for post scene in 2d Smith
		MGD_SCENE_POST_2D			= 9,		//for post scene in 2d
		MGD_SCENE_POST_3D			= 10,		//for post scene in 3d
		MGD_SCENE_DIAGRAM			= 11,		//for diagram scene
		MGD_SCENE_WORKPLANE			= 12,		//for work plane scene
		MGD_SCENE_UNDEFINED			= 13,		//for undefined scene
		// The scene types 008 handles besides, numbered after the sentinel, whose number stays.
		MGD_MESH_EVENT				= 14,		//for mesh scene
		MGD_GEOMETRICENTITYMODE_EVENT	= 15,	//for geometric entity mode scene
		// The names 008 uses.
		MGD_GEOMETRY_EVENT = MGD_SCENE_GEOM_3D, MGD_SOLVING_EVENT = MGD_SCENE_POST_3D
	}
	
	public enum MgdSceneActionType
	{
		MGD_SCENE_ACTION_CLEAR_SCENE	= 0,		//clears the complete scene
		MGD_SCENE_ACTION_CLEAR_MESH		= 1,		//clears the mesh displayed on the scene
		MGD_SCENE_ACTION_CLEAR_PLOTS	= 2,		//clears the displayed plots on the scene
		MGD_FOCUS_DRAW_ON_WORKPLANE		= 3,
		MGD_STOP_FOCUS_DRAW_ON_WORKPLANE= 4,
		MGD_SCENE_ACTION_CLEAR_PROJECTION = 5,
		MGD_SCENE_ACTION_UNDEFINED		= 6,
		// The actions 017 handles besides, numbered after the sentinel, whose number stays.
		Collect							= 7,
		Delete							= 8,
		// The name 017 uses.
		Clear = MGD_SCENE_ACTION_CLEAR_SCENE
	}
	
	
	/// <summary>
	/// MGD_X to MGD_Z are 0 to 2, so they line up with the indexes of a coordinate triple; 3 stands
	/// for undefined.
	/// </summary>
	public enum MgdDirection
		{
		MGD_X=0,
		MGD_Y=1,
		MGD_Z=2,
		MGD_UNDEFINED=3
		}
	
	
	public delegate void MgdRendererEventHandler(MgdRendererEvent @event);
	
	
}
