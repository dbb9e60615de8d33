/*
 * Declares node detail as coordinates, gCoords, dof names and a jagged dofs array.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface XmeshInfoNodes : PrimitiveModelEntity
	{

		 double[][] coords();

		 String[] dofNames();

		 int[][] dofs();

		 double[][] gCoords();
	}
}
