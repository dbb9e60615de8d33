/*
 * Declares a physics interface that owns its features, feature information, fields and properties.
 * Each of these can be fetched as a whole list or as one entry by tag or name, and the interface
 * also exposes a diagram, its geometry and its type.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix.PhysicsPkg
{
	public interface Physics : SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer, StudyContainer
	{

		PhysicsFeature create(String tag, String feature);

		/// <summary>
		/// This overload is the two-argument create with an explicit dimension added.
		/// </summary>
		PhysicsFeature create(String tag, String feature, int dim);

		Diagram diagram();

		PhysicsFeatureList feature();

		PhysicsFeature feature(String tag);

		FeatureInfoList featureInfo();

		FeatureInfo featureInfo(String tag);

		PhysicsFieldList field();

		PhysicsField field(String field);

		String geom();

		String getType();

		PhysicsPropList prop();

		PhysicsProp prop(String propname);
	}
}
