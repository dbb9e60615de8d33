/*
 * Declares a multiphysics coupling that is a selection, parameter and study container and exposes
 * its feature information as a list or by tag.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix.PhysicsPkg
{
	public interface MultiphysicsCoupling : ParameterEntity, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer, ParameterContainer, StudyContainer
	{

		FeatureInfoList featureInfo();

		FeatureInfo featureInfo(String tag);
	}
}
