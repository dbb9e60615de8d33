/*
 * Declares a unit system exposing its base, derived and additional units, each as a list or a
 * single unit looked up by name.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface UnitSystem : ModelEntity, PrimitiveModelEntity
	{

		UnitList additionalUnit();

		Unit additionalUnit(String name);

		UnitList baseUnit();

		Unit baseUnit(String name);

		UnitList derivedUnit();

		Unit derivedUnit(String name);
	}
}
