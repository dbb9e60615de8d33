/*
 * Adds a create call to the frame feature list. It sends the new tag and the type, both as
 * PLString, and casts the result to FrameFeature.
 */
using System;

using VelteLix.Engine;

namespace VelteLix
{
		public class FrameFeatureListImpl : ModelEntityListImpl<FrameFeature>, FrameFeatureList
		{
			
			internal FrameFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
			{
			}
			
			public FrameFeature create(String tag, String type)
			{
                return (FrameFeature)APIEngine.RunMethod(this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, type);
			}
			
		}
}
