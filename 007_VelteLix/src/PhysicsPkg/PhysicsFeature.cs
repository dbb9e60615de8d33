/*
 * Declares a physics feature that nests further features, carries feature information and a type,
 * and can import or discard its data.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix.PhysicsPkg
{
	public interface PhysicsFeature : ParameterEntity, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer, ParameterContainer, StudyContainer
	{

		PhysicsFeature create(String tag, String feature);

		PhysicsFeature create(String tag, String feature, int dim);

		void discardData();

		PhysicsFeatureList feature();

		PhysicsFeature feature(String tag);

		FeatureInfoList featureInfo();

		FeatureInfo featureInfo(String tag);

		String getType();

		void importData();

		/// <summary>
		/// Returns an XDLocalSelection, not a plain selection, so callers also get the extraDim
		/// accessors.
		/// </summary>
		XDLocalSelection selection();
	}
}
