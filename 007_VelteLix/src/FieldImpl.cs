/*
 * Wraps a field entity held by the engine. Its field name, geom, shape list and type are read by
 * the no-argument calls and written by the one-argument calls, each being a single RunMethod call.
 */
using System;

using VelteLix.Engine;

namespace VelteLix
{
		public class FieldImpl : ModelEntityImpl, Field
		{
			
			internal FieldImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
			{
			}
			
			public String field()
			{
                return (String)APIEngine.RunMethod(this, "field");
			}
			

			public Field field(String fname)
			{
                return (Field)APIEngine.RunMethod(this, "field", (int)APIConstants.PLString, fname);
			}
			

			public String geom()
			{
                return (String)APIEngine.RunMethod(this, "geom");
			}
			

			public String[] shape()
			{
                return (String[])APIEngine.RunMethod(this, "shape");
			}
			

			public Field shape(String[] shlist)
			{
                // The whole shape list goes as one PLStringVector argument, not one argument per
                // entry.
                return (Field)APIEngine.RunMethod(this, "shape", (int)APIConstants.PLStringVector, shlist);
			}
			

			public String type()
			{
                return (String)APIEngine.RunMethod(this, "type");
			}
			

			public Field type(String shlist)
			{
                return (Field)APIEngine.RunMethod(this, "type", (int)APIConstants.PLString, shlist);
			}
			
		}
}
