namespace mgdeventapi
{
	/// <summary>
	/// The bits of a render mask (MgdEventRenderMask.RenderMask).
	/// </summary>
	public static class MgdRenderMasks
	{
		public const int MGD_RENDER_MESH = 2;

		public static bool IsRenderMeshIncluded(int renderMask)
		{
			return (renderMask & MGD_RENDER_MESH) != 0;
		}
	}
}
