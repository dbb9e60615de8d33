namespace VelteLix
{
    public class UnitSystemImpl : ModelEntityImpl, UnitSystem
    {
        internal UnitSystemImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public UnitList additionalUnit()
        {
            return (UnitList)VelteLix.Engine.APIEngine.RunMethod(this, "additionalUnit", new object[] {});
        }
        
        public Unit additionalUnit(string name)
        {
            // name is tagged PLString, and the reply is cast to Unit, so a reply of another type
            // throws InvalidCastException while null passes through.
            return (Unit)VelteLix.Engine.APIEngine.RunMethod(this, "additionalUnit", new object[] {(int)VelteLix.Engine.APIConstants.PLString, name});
        }
        
        public UnitList baseUnit()
        {
            return (UnitList)VelteLix.Engine.APIEngine.RunMethod(this, "baseUnit", new object[] {});
        }
        
        public Unit baseUnit(string name)
        {
            return (Unit)VelteLix.Engine.APIEngine.RunMethod(this, "baseUnit", new object[] {(int)VelteLix.Engine.APIConstants.PLString, name});
        }
        
        public UnitList derivedUnit()
        {
            return (UnitList)VelteLix.Engine.APIEngine.RunMethod(this, "derivedUnit", new object[] {});
        }
        
        public Unit derivedUnit(string name)
        {
            return (Unit)VelteLix.Engine.APIEngine.RunMethod(this, "derivedUnit", new object[] {(int)VelteLix.Engine.APIConstants.PLString, name});
        }
    }
}
