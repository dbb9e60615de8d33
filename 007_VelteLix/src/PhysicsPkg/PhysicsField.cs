/*
 * Declares a field whose name and component names can be read, or set as a whole array or at a
 * single position.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix.PhysicsPkg
{
	public interface PhysicsField : ModelEntity, PrimitiveModelEntity
	{

		String[] component();

		PhysicsField component(String[] names);

		PhysicsField component(int pos, String name);

		String field();

		PhysicsField field(String name);
	}
}
