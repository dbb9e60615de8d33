/*
 * Declares element detail as jagged dof and node arrays, local coordinates, local dof coordinates
 * and local dof names.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface XmeshInfoElements : PrimitiveModelEntity
	{

		 int[][] dofs();

		 double[][] localCoords();

		 double[][] localDofCoords();

		 String[] localDofNames();

		 int[][] nodes();
	}
}
