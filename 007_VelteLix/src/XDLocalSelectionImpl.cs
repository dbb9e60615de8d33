namespace VelteLix
{
    public class XDLocalSelectionImpl : LocalSelectionImpl, XDLocalSelection
    {
        internal XDLocalSelectionImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public string extraDim()
        {
            return (string)VelteLix.Engine.APIEngine.RunMethod(this, "extraDim", new object[] {});
        }
        
        public XDLocalSelection extraDim(string attachDimTag)
        {
            // attachDimTag is sent tagged PLString, and the reply is cast to XDLocalSelection so
            // calls can be chained.
            return (XDLocalSelection)VelteLix.Engine.APIEngine.RunMethod(this, "extraDim", new object[] {(int)VelteLix.Engine.APIConstants.PLString, attachDimTag});
        }
        
        public string[] extraDimSel()
        {
            return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "extraDimSel", new object[] {});
        }
        
        public LocalSelection extraDimSel(string xdgeomtag)
        {
            // Unlike the other setter, this returns a LocalSelection, not this type, so chaining
            // continues on the base interface.
            return (LocalSelection)VelteLix.Engine.APIEngine.RunMethod(this, "extraDimSel", new object[] {(int)VelteLix.Engine.APIConstants.PLString, xdgeomtag});
        }
    }
}
