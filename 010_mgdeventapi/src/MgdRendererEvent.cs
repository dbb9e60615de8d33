namespace mgdeventapi
{
	/// <summary>
	/// One event of the renderer: its kind and the scene or canvas it is meant for.
	/// </summary>
	public class MgdRendererEvent
	{
		public MgdRendererEventType RendererEventType { get; set; }

		public MgdEventTargetType EventTargetType { get; set; }

		public string EventTargetTag { get; set; }
	}
}
