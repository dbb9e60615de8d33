/*
 * Wraps a coordinate frame held by the engine. Coordinate names, geom and sorder are read and
 * written through overloads, the related-frame queries return other Frame wrappers, and the is
 * checks return bools. Every member is one RunMethod call whose result is cast to the declared
 * type, so the engine alone decides which object comes back.
 */
using System;

using VelteLix.Engine;

namespace VelteLix
{
		public class FrameImpl : ModelEntityImpl, Frame
		{
			
			internal FrameImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
			{
			}
			
			public String[] coord()
			{
                return (String[])APIEngine.RunMethod(this, "coord");
			}
			

			public Frame coord(String[] coordlist)
			{
                return (Frame)APIEngine.RunMethod(this, "coord", (int)APIConstants.PLStringVector, coordlist);
			}
			

			public Frame coord(int pos, String coord)
			{
                // Sends one position and one name rather than the full list that the
                // PLStringVector overload sends.
                return (Frame)APIEngine.RunMethod(this, "coord", (int)APIConstants.PLInt, pos, (int)APIConstants.PLString, coord);
			}
			

			public String geom()
			{
                return (String)APIEngine.RunMethod(this, "geom");
			}
			

			public Frame geom(String gtag)
			{
                return (Frame)APIEngine.RunMethod(this, "geom", (int)APIConstants.PLString, gtag);
			}
			

			public Frame geometryFrame()
			{
                return (Frame)APIEngine.RunMethod(this, "geometryFrame");
			}
			

			public String identifier()
			{
                return (String)APIEngine.RunMethod(this, "identifier");
			}
			

			public String[] inPlaneCoord()
			{
                return (String[])APIEngine.RunMethod(this, "inPlaneCoord");
			}
			

			public bool isGeometryFrame()
			{
                // Unboxing to bool means a null or non-bool result throws at runtime rather than
                // reading as false. The same holds for the other is checks.
                return (bool)APIEngine.RunMethod(this, "isGeometryFrame");
			}
			

			public bool isMaterialFrame()
			{
                return (bool)APIEngine.RunMethod(this, "isMaterialFrame");
			}
			

			public bool isMeshFrame()
			{
                return (bool)APIEngine.RunMethod(this, "isMeshFrame");
			}
			

			public bool isSpatialFrame()
			{
                return (bool)APIEngine.RunMethod(this, "isSpatialFrame");
			}
			

			public Frame materialFrame()
			{
                return (Frame)APIEngine.RunMethod(this, "materialFrame");
			}
			

			public Frame meshFrame()
			{
                return (Frame)APIEngine.RunMethod(this, "meshFrame");
			}
			

			public int sorder()
			{
                return (int)APIEngine.RunMethod(this, "sorder");
			}
			

			public Frame sorder(int order)
			{
                return (Frame)APIEngine.RunMethod(this, "sorder", (int)APIConstants.PLInt, order);
			}
			

			public Frame spatialFrame()
			{
                return (Frame)APIEngine.RunMethod(this, "spatialFrame");
			}
			

			public FrameFeatureList sshape()
			{
                // Without a tag sshape returns the whole FrameFeatureList. With a tag it returns a
                // single FrameFeature.
                return (FrameFeatureList)APIEngine.RunMethod(this, "sshape");
			}
			

			public FrameFeature sshape(String tag)
			{
                return (FrameFeature)APIEngine.RunMethod(this, "sshape", (int)APIConstants.PLString, tag);
			}
			

			public String varNameSuffix()
			{
                return (String)APIEngine.RunMethod(this, "varNameSuffix");
			}
			
		}
}
