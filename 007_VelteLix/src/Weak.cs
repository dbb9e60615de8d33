/*
 * Declares a Weak entity with a condition, weak expressions, intRule entries and xdIntRule
 * entries. Each list can be read as an array, or set from one string, from a whole array, or at
 * one position.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface Weak : SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer, StudyContainer
	{

		String condition();

		Weak condition(String condition);

		String[] intRule();

		Weak intRule(String irule);

		Weak intRule(String[] irlist);

		Weak intRule(int pos, String irule);

		XDLocalSelection selection();

		String[] weak();

		Weak weak(String wname);

		Weak weak(String[] wlist);

		/// <summary>
		/// Here the position parameter is named pow, unlike the pos used by the matching intRule
		/// overloads.
		/// </summary>
		Weak weak(int pow, String wexpr);

		String[] xdIntRule();

		Weak xdIntRule(String irule);

		Weak xdIntRule(String[] irlist);

		Weak xdIntRule(int pos, String irule);
	}
}
