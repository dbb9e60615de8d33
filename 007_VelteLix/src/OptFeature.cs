/*
 * An optimization feature holding string expressions for component, constraint, bounds and scale,
 * each with a void setter.
 */
using System;

namespace VelteLix
{
	public interface OptFeature: PropFeature
	{
		String comp();
		void comp(String compName);
		String constr();
		void constr(String constrExpr);
		String lbound();
		void lbound(String boundExpr);
		String scale();
		void scale(String scaleExpr);
		String ubound();
		void ubound(String boundExpr);
	}
}
