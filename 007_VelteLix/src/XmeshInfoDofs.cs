/*
 * Declares dof detail as coordinate arrays, optionally per xdGeomTag, with gCoords, dof names,
 * geometry numbers, name indices, nodes and solution vector indices.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface XmeshInfoDofs : PrimitiveModelEntity
	{

		 double[][] coords();

		 double[][] coords(String xdGeomTag);

		 String[] dofNames();

		 double[][] gCoords();

		 int[] geomNums();

		 int[] nameInds();

		 int[] nodes();

		 int[] solVectorInds();
	}
}
