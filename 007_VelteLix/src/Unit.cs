/*
 * Declares a unit whose symbol, quantity, scale, offset and aliases can each be read or set. Its
 * definition is given as a set of units raised to integer powers.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface Unit : ModelEntity, PrimitiveModelEntity
	{

		String[] aliases();

		Unit aliases(String[] aliases);

		Unit definition(String[] units, int[] powers);

		 int[] dimension();

		double offset();

		Unit offset(double offset);

		String quantity();

		Unit quantity(String quantity);

		double scale();

		Unit scale(double scale);

		String symbol();

		Unit symbol(String symbol);
	}
}
