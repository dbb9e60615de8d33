/*
 * Declares a study step that, for each physics, can be activated or given a discretization, and
 * for each geometry can be given a mesh. It also exposes multigrid levels and its type.
 */
using RallaVik;
using System;
using VelteLix.PhysicsPkg;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface StudyFeature : PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer, StudyContainer
	{

		/// <summary>
		/// Each one-argument overload reads a value, and the matching two-argument overload writes
		/// one and returns the StudyFeature for chaining.
		/// </summary>
		bool activate(String physics);

		StudyFeature activate(String physics, bool state);

		String discretization(String physics);

		StudyFeature discretization(String physics, String disc);

		String mesh(String geom);

		StudyFeature mesh(String geom, String mesh);

		MultigridLevelList mglevel();

		MultigridLevel mglevel(String level);

		String type();
	}
}
