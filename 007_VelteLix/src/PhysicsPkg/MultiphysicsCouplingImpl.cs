/*
 * Coupling entity that exposes its feature-info entries. The parameterless featureInfo returns the
 * whole list, while the tag overload sends one string pair under the same engine method name and
 * returns a single entry.
 */
using System;

using VelteLix.Engine;

namespace VelteLix.PhysicsPkg
{
	public class MultiphysicsCouplingImpl : ParameterEntityImpl, MultiphysicsCoupling
	{
		internal MultiphysicsCouplingImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}




		public FeatureInfoList featureInfo()
		{
			return (FeatureInfoList)APIEngine.RunMethod(this, "featureInfo");
		}

		public FeatureInfo featureInfo(string tag)
		{
			return (FeatureInfo)APIEngine.RunMethod(this, "featureInfo", new Object[] { (int)APIConstants.PLString, tag });
		}


	}

}
