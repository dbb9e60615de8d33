/*
 * Mesh-information entity that hands out sub-views for elements, nodes and dofs, plus summary
 * arrays and counts. Element, node and mesh-type queries can be narrowed by a geometry tag.
 * Without a tag, elements still needs a meshType, while nodes and meshTypes take no argument. Each
 * call forwards to APIEngine.RunMethod with type-coded pairs and casts the result.
 */
using System;

using VelteLix.Engine;

namespace VelteLix
{
	public class XmeshInfoImpl : PrimitiveModelEntityImpl, XmeshInfo
	{
		internal XmeshInfoImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}




		public XmeshInfoDofs dofs()
		{
			return (XmeshInfoDofs)APIEngine.RunMethod(this, "dofs");
		}

		public XmeshInfoElements elements(string meshType)
		{
			return (XmeshInfoElements)APIEngine.RunMethod(this, "elements", new Object[] { (int)APIConstants.PLString, meshType });
		}

		/// <summary>
		/// meshType is sent before geomTag; swapping them changes which string the engine reads as
		/// which.
		/// </summary>
		public XmeshInfoElements elements(string meshType, string geomTag)
		{
			return (XmeshInfoElements)APIEngine.RunMethod(this, "elements", new Object[] { (int)APIConstants.PLString, meshType, (int)APIConstants.PLString, geomTag });
		}

		public int[] fieldNDofs()
		{
			return (int[])APIEngine.RunMethod(this, "fieldNDofs");
		}

		public string[] fieldNames()
		{
			return (string[])APIEngine.RunMethod(this, "fieldNames");
		}

		public string[] geoms()
		{
			return (string[])APIEngine.RunMethod(this, "geoms");
		}

		public string[] meshCases()
		{
			return (string[])APIEngine.RunMethod(this, "meshCases");
		}

		public string[] meshTypes()
		{
			return (string[])APIEngine.RunMethod(this, "meshTypes");
		}

		public string[] meshTypes(string geomTag)
		{
			return (string[])APIEngine.RunMethod(this, "meshTypes", new Object[] { (int)APIConstants.PLString, geomTag });
		}

		/// <summary>
		/// Unboxing with (int) throws if the engine returns null or a boxed value of another type,
		/// such as a long.
		/// </summary>
		public int nDofs()
		{
			return (int)APIEngine.RunMethod(this, "nDofs");
		}

		public XmeshInfoNodes nodes()
		{
			return (XmeshInfoNodes)APIEngine.RunMethod(this, "nodes");
		}

		public XmeshInfoNodes nodes(string geomTag)
		{
			return (XmeshInfoNodes)APIEngine.RunMethod(this, "nodes", new Object[] { (int)APIConstants.PLString, geomTag });
		}


	}

}
