/*
 * Declares an enumerable list of unit systems that can report its built-in tags and create a new
 * system from a name.
 */
using RallaVik;
using System;
using System.Collections.Generic;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface UnitSystemList : ModelEntityList<UnitSystem>, ModelEntity, PrimitiveModelEntity, IEnumerable<UnitSystem>, System.Collections.IEnumerable
	{

		String[] builtInTags();

		UnitSystem create(String name);
	}
}
