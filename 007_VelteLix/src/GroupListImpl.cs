/*
 * Group list that creates groups from a tag and type and reorders them, forwarding both calls to
 * the engine.
 */
namespace VelteLix
{
	/// <summary>	
	/// Implementation of object GroupList   
	/// </summary>
	public class GroupListImpl : ModelEntityListImpl<Group>, GroupList 
	{
				internal GroupListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
		public Group create(string tag, string type)
		{
			    GroupListImpl _this = this;
						string _method = "create";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type};
						return (Group)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		/// <summary>
		/// Sends {PLString, tag, PLInt, newPosition}; the position is passed as given, with no
		/// range check in this method, and nothing is returned.
		/// </summary>
		public void move(string tag, int newPosition)
		{
			    GroupListImpl _this = this;
						string _method = "move";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition};
						Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
	}
}
