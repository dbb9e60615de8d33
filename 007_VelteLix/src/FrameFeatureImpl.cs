/*
 * Wraps a frame feature held by the engine, a selection entity whose coorddof, coordexpr,
 * refframe, sorder and type values are read with no arguments and written with arguments. The
 * whole-list setters send one PLStringVector. The (pos, value) overloads send a PLInt position and
 * then a single PLString value.
 */
using System;

using VelteLix.Engine;

namespace VelteLix
{
		public class FrameFeatureImpl : SelectionEntityImpl, FrameFeature
		{
			
			internal FrameFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
			{
			}
			
			public String[] coorddof()
			{
                return (String[])APIEngine.RunMethod(this, "coorddof");
			}
			

			public FrameFeature coorddof(String[] dofs)
			{
                return (FrameFeature)APIEngine.RunMethod(this, "coorddof", (int)APIConstants.PLStringVector, dofs);
			}
			

			public FrameFeature coorddof(int pos, String dof)
			{
                // Position comes first, then the value, each as its own tagged argument.
                return (FrameFeature)APIEngine.RunMethod(this, "coorddof", (int)APIConstants.PLInt, pos, (int)APIConstants.PLString, dof);
			}
			

			public String[] coordexpr()
			{
                return (String[])APIEngine.RunMethod(this, "coordexpr");
			}
			

			public FrameFeature coordexpr(String[] expr)
			{
                return (FrameFeature)APIEngine.RunMethod(this, "coordexpr", (int)APIConstants.PLStringVector, expr);
			}
			

			public FrameFeature coordexpr(int pos, String expr)
			{
                return (FrameFeature)APIEngine.RunMethod(this, "coordexpr", (int)APIConstants.PLInt, pos, (int)APIConstants.PLString, expr);
			}
			

			public String refframe()
			{
                return (String)APIEngine.RunMethod(this, "refframe");
			}
			

			public FrameFeature refframe(String frameTag)
			{
                return (FrameFeature)APIEngine.RunMethod(this, "refframe", (int)APIConstants.PLString, frameTag);
			}
			

			public int sorder()
			{
                // Unboxing to int throws NullReferenceException on a null result. It throws
                // InvalidCastException if the engine returns anything but a boxed int, such as a
                // long.
                return (int)APIEngine.RunMethod(this, "sorder");
			}
			

			public FrameFeature sorder(int order)
			{
                return (FrameFeature)APIEngine.RunMethod(this, "sorder", (int)APIConstants.PLInt, order);
			}
			

			public String type()
			{
                return (String)APIEngine.RunMethod(this, "type");
			}
			

			public FrameFeature type(String type)
			{
                return (FrameFeature)APIEngine.RunMethod(this, "type", (int)APIConstants.PLString, type);
			}
			
		}
}
