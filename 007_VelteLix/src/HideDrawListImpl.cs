/*
 * List of HideDraw entries that adds a create call forwarding one name to the engine.
 */
namespace VelteLix
{
	public class HideDrawListImpl : ModelEntityListImpl<HideDraw>, HideDrawList 
	{
				internal HideDrawListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
		/// <summary>
		/// Unlike the two-argument create methods, only a name is sent, as a single PLString.
		/// </summary>
		public HideDraw create(string name)
		{
			    HideDrawListImpl _this = this;
						string _method = "create";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, name};
						return (HideDraw)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
	}
}
