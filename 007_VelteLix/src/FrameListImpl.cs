/*
 * Adds a create call to the generic typed entity list, which makes a Frame in the engine from a
 * tag and a geom value, both tagged PLString.
 */
using System;

using VelteLix.Engine;

namespace VelteLix
{
		public class FrameListImpl : ModelEntityListImpl<Frame>, FrameList
		{
			
			internal FrameListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
			{
			}
			
			public Frame create(String tag, String geom)
			{
                return (Frame)APIEngine.RunMethod(this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, geom);
			}
			
		}
}
