namespace VelteLix
{
    public class XmeshInfoDofsImpl : PrimitiveModelEntityImpl, XmeshInfoDofs
    {
        internal XmeshInfoDofsImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public double[][] coords()
        {
            // The reply is cast to a jagged double array, so a reply of another type throws
            // InvalidCastException.
            return (double[][])VelteLix.Engine.APIEngine.RunMethod(this, "coords", new object[] {});
        }
        
        public double[][] coords(string xdGeomTag)
        {
            // xdGeomTag is sent as a PLString pair under the same name as the parameterless
            // overload.
            return (double[][])VelteLix.Engine.APIEngine.RunMethod(this, "coords", new object[] {(int)VelteLix.Engine.APIConstants.PLString, xdGeomTag});
        }
        
        public string[] dofNames()
        {
            return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "dofNames", new object[] {});
        }
        
        public double[][] gCoords()
        {
            return (double[][])VelteLix.Engine.APIEngine.RunMethod(this, "gCoords", new object[] {});
        }
        
        public int[] geomNums()
        {
            return (int[])VelteLix.Engine.APIEngine.RunMethod(this, "geomNums", new object[] {});
        }
        
        public int[] nameInds()
        {
            // This returns int indices; whether they refer into dofNames is not checked here.
            return (int[])VelteLix.Engine.APIEngine.RunMethod(this, "nameInds", new object[] {});
        }
        
        public int[] nodes()
        {
            return (int[])VelteLix.Engine.APIEngine.RunMethod(this, "nodes", new object[] {});
        }
        
        public int[] solVectorInds()
        {
            return (int[])VelteLix.Engine.APIEngine.RunMethod(this, "solVectorInds", new object[] {});
        }
    }
}
