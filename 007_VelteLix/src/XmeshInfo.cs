/*
 * Declares mesh information, as returned by SolverSequence.xmeshInfo, covering geometries, mesh
 * cases and types, field names with their dof counts, the nDofs total, and dof, node and element
 * detail objects.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface XmeshInfo : PrimitiveModelEntity
	{

		 XmeshInfoDofs dofs();

		XmeshInfoElements elements(String meshType);

		XmeshInfoElements elements(String meshType, String geomTag);

		 int[] fieldNDofs();

		 String[] fieldNames();

		 String[] geoms();

		 String[] meshCases();

		 String[] meshTypes();

		 String[] meshTypes(String geomTag);

		 int nDofs();

		 XmeshInfoNodes nodes();

		XmeshInfoNodes nodes(String geomTag);
	}
}
