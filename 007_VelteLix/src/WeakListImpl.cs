namespace VelteLix
{
    /// <summary>
    /// Adds nothing to the generic list; only fixes the element type to Weak.
    /// </summary>
    public class WeakListImpl : GenericModelEntityListImpl<Weak>, WeakList
    {
        internal WeakListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
    }
}
