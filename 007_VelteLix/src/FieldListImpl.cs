/*
 * Adds a create call to the generic entity list, so a Field can be made in the engine from a tag
 * and a field name, both sent as PLString.
 */
using System;

using VelteLix.Engine;

namespace VelteLix
{
		public class FieldListImpl : ModelEntityListImpl<Field>, FieldList
		{
			
			internal FieldListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
			{
			}
			
			public Field create(String tag, String fieldname)
			{
                return (Field)APIEngine.RunMethod(this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, fieldname);
			}
			
		}
}
