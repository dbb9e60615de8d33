/*
 * For one multigrid level, maps each physics to a discretization name and each geometry to a mesh
 * name.
 */
using System;

namespace VelteLix
{

	public interface MultigridLevel: PropFeature, StudyContainer
	{
		String discretization(String physics);
		MultigridLevel discretization(String physics, String disc);
		String mesh(String geom);
		MultigridLevel mesh(String geom, String mesh);
	}
}
