namespace VelteLix
{
    public class UnitImpl : ModelEntityImpl, Unit
    {
        internal UnitImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public string[] aliases()
        {
            return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "aliases", new object[] {});
        }
        
        public Unit aliases(string[] aliases)
        {
            // aliases is sent whole, tagged PLStringVector; the returned Unit is whatever the
            // engine replies, cast from object.
            return (Unit)VelteLix.Engine.APIEngine.RunMethod(this, "aliases", new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, aliases});
        }
        
        public Unit definition(string[] units, int[] powers)
        {
            // units and powers are sent as separate vectors, PLStringVector then PLIntVector, and
            // their lengths are not compared here.
            return (Unit)VelteLix.Engine.APIEngine.RunMethod(this, "definition", new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, units, (int)VelteLix.Engine.APIConstants.PLIntVector, powers});
        }
        
        public int[] dimension()
        {
            return (int[])VelteLix.Engine.APIEngine.RunMethod(this, "dimension", new object[] {});
        }
        
        public double offset()
        {
            // This is an unboxing cast to double, so a null reply throws NullReferenceException
            // and a boxed float or int throws InvalidCastException.
            return (double)VelteLix.Engine.APIEngine.RunMethod(this, "offset", new object[] {});
        }
        
        public Unit offset(double offset)
        {
            // offset is tagged PLDouble; the reply is cast to Unit, so a null reply passes through
            // as null instead of throwing.
            return (Unit)VelteLix.Engine.APIEngine.RunMethod(this, "offset", new object[] {(int)VelteLix.Engine.APIConstants.PLDouble, offset});
        }
        
        public string quantity()
        {
            return (string)VelteLix.Engine.APIEngine.RunMethod(this, "quantity", new object[] {});
        }
        
        public Unit quantity(string quantity)
        {
            return (Unit)VelteLix.Engine.APIEngine.RunMethod(this, "quantity", new object[] {(int)VelteLix.Engine.APIConstants.PLString, quantity});
        }
        
        public double scale()
        {
            return (double)VelteLix.Engine.APIEngine.RunMethod(this, "scale", new object[] {});
        }
        
        public Unit scale(double scale)
        {
            return (Unit)VelteLix.Engine.APIEngine.RunMethod(this, "scale", new object[] {(int)VelteLix.Engine.APIConstants.PLDouble, scale});
        }
        
        public string symbol()
        {
            return (string)VelteLix.Engine.APIEngine.RunMethod(this, "symbol", new object[] {});
        }
        
        public Unit symbol(string symbol)
        {
            return (Unit)VelteLix.Engine.APIEngine.RunMethod(this, "symbol", new object[] {(int)VelteLix.Engine.APIConstants.PLString, symbol});
        }
    }
}
