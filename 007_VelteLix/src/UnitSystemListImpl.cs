namespace VelteLix
{
    public class UnitSystemListImpl : ModelEntityListImpl<UnitSystem>, UnitSystemList
    {
        internal UnitSystemListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public string[] builtInTags()
        {
            // No arguments are sent, and the reply must be a string array or the cast throws.
            return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "builtInTags", new object[] {});
        }
        
        public UnitSystem create(string name)
        {
            return (UnitSystem)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] {(int)VelteLix.Engine.APIConstants.PLString, name});
        }
    }
}
