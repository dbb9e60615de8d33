namespace mgdeventapi
{
	/// <summary>
	/// The one place where the renderer publishes its events: every subscriber of
	/// OnMgdRendererEvent gets each fired event, on the renderer's thread.
	/// </summary>
	public class MgdRendererEventManager
	{
		private static readonly MgdRendererEventManager instance = new MgdRendererEventManager();

		public static MgdRendererEventManager GetInstance()
		{
			return instance;
		}

		public event MgdRendererEventHandler OnMgdRendererEvent;

		/// <summary>
		/// Hands the event to every subscriber, in the order they subscribed.
		/// </summary>
		public void FireEvent(MgdRendererEvent @event)
		{
			OnMgdRendererEvent?.Invoke(@event);
		}
	}
}
