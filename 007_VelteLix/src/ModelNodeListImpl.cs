/*
 * Creates model nodes in a model-node list by forwarding each call to APIEngine.RunMethod, with
 * the tag and any further arguments sent as type-code and value pairs. The three create overloads
 * all send the name "create" and differ only in the pairs that follow.
 */
using System.Collections.Generic;
using VelteLix.Engine;

namespace VelteLix
{
	public class ModelNodeListImpl : ModelEntityListImpl<ModelNode>, ModelNodeList, ModelEntityList<ModelNode>, ModelEntity, PrimitiveModelEntity, IEnumerable<ModelNode>, System.Collections.IEnumerable
	{
		internal ModelNodeListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{

		}
		public ModelNode create(string tag)
		{
			return (ModelNode) APIEngine.RunMethod(this, "create", new object[] { (int)APIConstants.PLString, tag });
		}
		public ModelNode create(string tag, string type)
		{
			return (ModelNode) APIEngine.RunMethod(this, "create", new object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLString, type });
		}
		/// <summary>
		/// Because the bool is tagged PLBoolean, this call is told apart from the overload that
		/// takes a second string.
		/// </summary>
		public ModelNode create(string tag, bool defineFrames)
		{
			return (ModelNode) APIEngine.RunMethod(this, "create", new object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLBoolean, defineFrames });
		}
		public ModelNode createExtraDim(string arg0)
		{
			return (ModelNode) APIEngine.RunMethod(this, "createExtraDim", new object[] { (int)APIConstants.PLString, arg0 });
		}
	}
}
