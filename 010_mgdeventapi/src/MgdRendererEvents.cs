namespace mgdeventapi
{
	// The kinds of renderer events that carry data beyond their kind and target. The renderer sets
	// RendererEventType to the kind the class is made for; a reader checks both.

	public class MgdEventCreateScene : MgdRendererEvent
	{
		public string SceneTag { get; set; }

		public MgdSceneType SceneType { get; set; }
	}

	/// <summary>
	/// Connects the scene SceneTag to the target canvas; an empty tag disconnects.
	/// </summary>
	public class MgdEventConnectScene : MgdRendererEvent
	{
		public string SceneTag { get; set; }
	}

	/// <summary>
	/// Destroys the scene named by EventTargetTag.
	/// </summary>
	public class MgdEventDestroyScene : MgdRendererEvent
	{
	}

	public class MgdEventSceneAction : MgdRendererEvent
	{
		public MgdSceneActionType SceneAction { get; set; }
	}

	public class MgdEventCanvasPickParameters : MgdRendererEvent
	{
		public MgdPickTarget PickTarget { get; set; }
	}

	/// <summary>
	/// Sets (GetMarkFlag true) or clears the mark GetMarkType on the parts GetPartIds of the kind
	/// PartType, or on all parts of that kind when MarkAll is set.
	/// </summary>
	public class MgdEventMarkParts : MgdRendererEvent
	{
		public MgdObjectPartType PartType { get; set; }

		public bool MarkAll { get; set; }

		public MgdMarkType GetMarkType { get; set; }

		public int[] GetPartIds { get; set; }

		public bool GetMarkFlag { get; set; }
	}

	public class MgdEventMouseManager : MgdRendererEvent
	{
		public MgdMouseManagerAction ActionType { get; set; }
	}

	public class MgdEventGeomOverlayBool : MgdRendererEvent
	{
		public MgdEventOverlayBoolType Type { get; set; }

		public bool Flag { get; set; }
	}

	/// <summary>
	/// The parts the canvas renders, as a combination of the MgdRenderMasks bits.
	/// </summary>
	public class MgdEventRenderMask : MgdRendererEvent
	{
		public int RenderMask { get; set; }
	}

	/// <summary>
	/// Data drawn into the target scene.
	/// </summary>
	public class MgdEventRenderDataDraw : MgdRendererEvent
	{
	}

	/// <summary>
	/// The geometry drawn into the target scene: the ids of its solids, sheets, curves and points.
	/// </summary>
	public class MgdEventRenderDataDrawGeom : MgdEventRenderDataDraw
	{
		public int[] Solids { get; set; }

		public int[] Sheets { get; set; }

		public int[] Curves { get; set; }

		public int[] Points { get; set; }
	}

	/// <summary>
	/// The mesh of the target scene: for each of its domains, boundaries, edges and points, in
	/// order, the geometry entity it belongs to.
	/// </summary>
	public class MgdEventRenderDataGeom : MgdRendererEvent
	{
		public int[] DomainMap { get; set; }

		public int[] BoundaryMap { get; set; }

		public int[] EdgeMap { get; set; }

		public int[] PointMap { get; set; }
	}

	public class MgdEventCreatePlot : MgdRendererEvent
	{
		public int PlotID { get; set; }

		public MgdPlotType PlotType { get; set; }
	}

	public class MgdEventRemovePlot : MgdRendererEvent
	{
		public int PlotID { get; set; }
	}

	/// <summary>
	/// The elements of a plot object that the user works with interactively: their vertex indices
	/// and the vertex coordinates.
	/// </summary>
	public class MgdEventFillPlotInteractive : MgdRendererEvent
	{
		public MgdPlotObjectType ObjectType { get; set; }

		public int PlotID { get; set; }

		public int Groups { get; set; }

		public int[] DatasetElementIndices { get; set; }

		public float[] DatasetVerticesGroup { get; set; }
	}

	/// <summary>
	/// A plot object with its data: the values of each data type with their bounds, and the normals.
	/// </summary>
	public class MgdEventFillPlot : MgdEventFillPlotInteractive
	{
		public MgdPlotDataType[] DataTypes { get; set; }

		public float[] Data { get; set; }

		public float[] DataBounds { get; set; }

		public int[] DatasetBounds { get; set; }

		public int[] DatasetNormalIndexMap { get; set; }

		public float[] DatasetNormalsGroup { get; set; }
	}

	public class MgdEventPlotStyle : MgdRendererEvent
	{
		public int PlotID { get; set; }

		public MgdPlotStyleType StyleType { get; set; }

		public MgdPlotStyleData StyleData { get; set; }
	}

	public class MgdEventPlotGroupStyle : MgdRendererEvent
	{
		public MgdPlotGroupStyleData StyleData { get; set; }
	}
}
