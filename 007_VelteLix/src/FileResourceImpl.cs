/*
 * Gets and sets two string properties, archive and resource, on a file entity held by the engine.
 * The getters cast the engine result to String, and the setters ignore whatever comes back.
 */
using System;

using VelteLix.Engine;

namespace VelteLix
{
		public class FileResourceImpl : ModelEntityImpl, FileResource
		{
			
			internal FileResourceImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
			{
			}
			
			public String archive()
			{
                return (String)APIEngine.RunMethod(this, "archive");
			}
			

			public void archive(String name)
			{
                APIEngine.RunMethod(this, "archive", (int)APIConstants.PLString, name);
			}
			

			public String resource()
			{
                return (String)APIEngine.RunMethod(this, "resource");
			}
			

			public void resource(String name)
			{
                APIEngine.RunMethod(this, "resource", (int)APIConstants.PLString, name);
			}
			
		}
}
