/*
 * Physics feature node that can create child features and reach the child feature and feature-info
 * lists. It also reports its type and selection and triggers data import or discard. Every method
 * hands its name and type-coded arguments to APIEngine.RunMethod; each list-returning overload
 * shares its engine method name with a single-item overload, and they differ only in whether a tag
 * pair is sent.
 */
using System;

using VelteLix.Engine;

namespace VelteLix.PhysicsPkg
{
	public class PhysicsFeatureImpl : ParameterEntityImpl, PhysicsFeature
	{
		internal PhysicsFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}




		public PhysicsFeature create(string tag, string feature)
		{
			return (PhysicsFeature)APIEngine.RunMethod(this, "create", new Object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLString, feature });
		}

		/// <summary>
		/// Appends dim as an int pair after the two strings; the overload without dim sends only
		/// the two string pairs.
		/// </summary>
		public PhysicsFeature create(string tag, string feature, int dim)
		{
			return (PhysicsFeature)APIEngine.RunMethod(this, "create", new Object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLString, feature, (int)APIConstants.PLInt, dim });
		}

		/// <summary>
		/// discardData and importData both send no argument array and drop the engine's result.
		/// </summary>
		public void discardData()
		{
			APIEngine.RunMethod(this, "discardData");
		}

		public PhysicsFeatureList feature()
		{
			return (PhysicsFeatureList)APIEngine.RunMethod(this, "feature");
		}

		public PhysicsFeature feature(string tag)
		{
			return (PhysicsFeature)APIEngine.RunMethod(this, "feature", new Object[] { (int)APIConstants.PLString, tag });
		}

		public FeatureInfoList featureInfo()
		{
			return (FeatureInfoList)APIEngine.RunMethod(this, "featureInfo");
		}

		public FeatureInfo featureInfo(string tag)
		{
			return (FeatureInfo)APIEngine.RunMethod(this, "featureInfo", new Object[] { (int)APIConstants.PLString, tag });
		}

		public string getType()
		{
			return (string)APIEngine.RunMethod(this, "getType");
		}

		public void importData()
		{
			APIEngine.RunMethod(this, "importData");
		}

		/// <summary>
		/// The result is cast to XDLocalSelection; an engine object of another reference type
		/// throws InvalidCastException.
		/// </summary>
		public XDLocalSelection selection()
		{
			return (XDLocalSelection)APIEngine.RunMethod(this, "selection");
		}


	}

}
