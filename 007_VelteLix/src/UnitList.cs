/*
 * Declares an enumerable unit list that builds a unit from a dimension vector, from a symbol and a
 * quantity, or from units with powers.
 */
using RallaVik;
using System;
using System.Collections.Generic;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface UnitList : ModelEntityList<Unit>, ModelEntity, PrimitiveModelEntity, IEnumerable<Unit>, System.Collections.IEnumerable
	{

		Unit create(String name, int[] dim);

		Unit create(String name, String symbol, String quantity);

		Unit create(String name, String[] units, int[] powers);
	}
}
