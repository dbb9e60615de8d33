/*
 * Group entity wrapper whose paramName getter and setter and type reader each forward to the
 * engine by method name.
 */
namespace VelteLix
{
	public class GroupImpl : ModelEntityImpl, Group 
	{
		internal GroupImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
		public string paramName()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "paramName", new object[]{});
		}
		/// <summary>
		/// The name goes as PLString, and the engine's reply is cast to Group, so this setter can
		/// be chained.
		/// </summary>
		public Group paramName(string name)
		{
			    GroupImpl _this = this;
						string _method = "paramName";
						object[] _parameters = new object[] {(int)VelteLix.Engine.APIConstants.PLString, name};
						return (Group)Engine.APIEngine.RunMethod(_this, _method, _parameters);			
		}
		public string type()
		{
			    return (string)Engine.APIEngine.RunMethod(this, "type", new object[]{});
		}
	}
}
