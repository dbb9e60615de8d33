/*
 * Typed list of FileResource entries that adds only a constructor to its generic base.
 */
using VelteLix.Engine;

namespace VelteLix
{
		public class FileResourceListImpl : GenericModelEntityListImpl<FileResource>, FileResourceList
		{
			
			internal FileResourceListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
			{
			}
		}
}
