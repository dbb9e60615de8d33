/*
 * Adds one call to the inherited property-feature wrapper, which fetches a named LocalSelection
 * from the engine by sending the name tagged as PLString.
 */
using System;

using VelteLix.Engine;

namespace VelteLix
{
		public class ExtraDimFeatureImpl : PropFeatureImpl, ExtraDimFeature
		{
			
			internal ExtraDimFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
			{
			}
			
			public LocalSelection selection(String name)
			{
                return (LocalSelection)APIEngine.RunMethod(this, "selection", (int)APIConstants.PLString, name);
			}
			
		}
}
