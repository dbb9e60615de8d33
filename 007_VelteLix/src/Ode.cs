/*
 * An ODE entity whose equations and descriptions are keyed by state name. Its state and weak lists
 * can be set whole or one position at a time.
 */
using System;

namespace VelteLix
{
	public interface Ode: ModelEntity
	{
		String descr(String state);
		Ode descr(String state, String descr);
		String ode(String state);
		Ode ode(String state, String equation);
		String[] state();
		Ode state(String[] statelist);
		Ode state(int pos, String state);
		String type();
		Ode type(String type);
		String valueType();
		Ode valueType(String valueType);
		String[] weak();
		Ode weak(String[] wlist);
		Ode weak(int pos, String wexpr);
	}
}
