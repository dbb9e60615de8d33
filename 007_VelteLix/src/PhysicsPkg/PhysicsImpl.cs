/*
 * Top-level physics entity built on a selection base. It creates features and gives access to
 * features, feature info, fields, properties, the diagram, the geometry tag and the type. Every
 * method is a thin forward to APIEngine.RunMethod with type-coded argument pairs, followed by a
 * cast of the result. Paired overloads share an engine method name: the form without arguments
 * returns a list, and the form that sends a string tag returns one entry.
 */
using System;

using VelteLix.Engine;

namespace VelteLix.PhysicsPkg
{
	public class PhysicsImpl : SelectionEntityImpl, Physics
	{
		internal PhysicsImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}




		public PhysicsFeature create(string tag, string feature)
		{
			return (PhysicsFeature)APIEngine.RunMethod(this, "create", new Object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLString, feature });
		}

		/// <summary>
		/// Sends six entries: tag, feature, then dim as an int.
		/// </summary>
		public PhysicsFeature create(string tag, string feature, int dim)
		{
			return (PhysicsFeature)APIEngine.RunMethod(this, "create", new Object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLString, feature, (int)APIConstants.PLInt, dim });
		}

		public Diagram diagram()
		{
			return (Diagram)APIEngine.RunMethod(this, "diagram");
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

		public PhysicsFieldList field()
		{
			return (PhysicsFieldList)APIEngine.RunMethod(this, "field");
		}

		/// <summary>
		/// Inside this body the parameter named field hides the method name, so the parameter is
		/// what gets sent as the single string argument.
		/// </summary>
		public PhysicsField field(string field)
		{
			return (PhysicsField)APIEngine.RunMethod(this, "field", new Object[] { (int)APIConstants.PLString, field });
		}

		public string geom()
		{
			return (string)APIEngine.RunMethod(this, "geom");
		}

		public string getType()
		{
			return (string)APIEngine.RunMethod(this, "getType");
		}

		public PhysicsPropList prop()
		{
			return (PhysicsPropList)APIEngine.RunMethod(this, "prop");
		}

		/// <summary>
		/// A null engine result passes through the reference cast as null without error.
		/// </summary>
		public PhysicsProp prop(string propname)
		{
			return (PhysicsProp)APIEngine.RunMethod(this, "prop", new Object[] { (int)APIConstants.PLString, propname });
		}


	}

}
