/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// Save-point geometry proxy that reaches selections and views, each as a whole list or as one
	/// entry by tag, through APIEngine.RunMethod.
	/// </summary>
	public class SavePointGeomImpl: ModelEntityImpl, SavePointGeom
	{
		internal SavePointGeomImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public SavePointSelectionList selection()
		{
			return (SavePointSelectionList)VelteLix.Engine.APIEngine.RunMethod(this, "selection", new object[]{});
		}

		public SavePointSelection selection(string tag)
		{
			// Sends "selection" with one PLString tag. Without the tag the same name returns a
			// SavePointSelectionList instead.
			return (SavePointSelection)VelteLix.Engine.APIEngine.RunMethod(this, "selection", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}

		public SavePointViewList view()
		{
			return (SavePointViewList)VelteLix.Engine.APIEngine.RunMethod(this, "view", new object[]{});
		}

		/// <summary>
		/// The tag overload of "view" is cast to SavePointView. The parameterless one above is cast
		/// to SavePointViewList.
		/// </summary>
		public SavePointView view(string tag)
		{
			return (SavePointView)VelteLix.Engine.APIEngine.RunMethod(this, "view", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
		}
	}
}
