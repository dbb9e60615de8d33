namespace VelteLix
{
    public class UnitListImpl : ModelEntityListImpl<Unit>, UnitList
    {
        internal UnitListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public Unit create(string name, int[] dim)
        {
            // dim is sent tagged PLIntVector, and its length is not checked here.
            return (Unit)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] {(int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLIntVector, dim});
        }
        
        public Unit create(string name, string symbol, string quantity)
        {
            return (Unit)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] {(int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLString, symbol, (int)VelteLix.Engine.APIConstants.PLString, quantity});
        }
        
        public Unit create(string name, string[] units, int[] powers)
        {
            // The three arguments are sent as PLString, PLStringVector and PLIntVector pairs in
            // that order; units and powers are not compared for length.
            return (Unit)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] {(int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLStringVector, units, (int)VelteLix.Engine.APIConstants.PLIntVector, powers});
        }
    }
}
