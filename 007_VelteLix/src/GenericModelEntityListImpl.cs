using VelteLix.Engine;

namespace VelteLix
{
   /// <summary>
   /// Represents a meta class for lists of model entities.
   /// </summary>
   public class GenericModelEntityListImpl<T> : ModelEntityListImpl<T>, GenericModelEntityList<T> where T : ModelEntity
   {
      /// <summary>
      /// The generic argument T is fixed by subclasses and decides the type that create casts to.
      /// </summary>
      internal GenericModelEntityListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
         : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      /// <summary>
      /// Adds a new entity to the list. The type depends on the type of sublist of entities. 
      /// </summary>
      public new T create(string tag)
      {
         // Hides the base create with the new keyword, so the typed result is returned only when
         // the call is made through this type and not through the base reference.
         return (T)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag });
      }

   }

}
