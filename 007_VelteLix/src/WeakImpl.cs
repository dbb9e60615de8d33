namespace VelteLix
{
    public class WeakImpl : SelectionEntityImpl, Weak
    {
        internal WeakImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public string condition()
        {
            return (string)VelteLix.Engine.APIEngine.RunMethod(this, "condition", new object[] {});
        }
        
        public Weak condition(string condition)
        {
            // condition is sent tagged PLString, and the reply is cast to Weak.
            return (Weak)VelteLix.Engine.APIEngine.RunMethod(this, "condition", new object[] {(int)VelteLix.Engine.APIConstants.PLString, condition});
        }
        
        public string[] intRule()
        {
            return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "intRule", new object[] {});
        }
        
        public Weak intRule(string irule)
        {
            // A single rule is sent as one PLString pair, while the next overload sends a
            // PLStringVector; only that type code separates them.
            return (Weak)VelteLix.Engine.APIEngine.RunMethod(this, "intRule", new object[] {(int)VelteLix.Engine.APIConstants.PLString, irule});
        }
        
        public Weak intRule(string[] irlist)
        {
            return (Weak)VelteLix.Engine.APIEngine.RunMethod(this, "intRule", new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, irlist});
        }
        
        public Weak intRule(int pos, string irule)
        {
            // pos is sent before irule as a PLInt pair, so argument order matters to the engine;
            // pos is not range-checked here.
            return (Weak)VelteLix.Engine.APIEngine.RunMethod(this, "intRule", new object[] {(int)VelteLix.Engine.APIConstants.PLInt, pos, (int)VelteLix.Engine.APIConstants.PLString, irule});
        }
        
        public XDLocalSelection selection()
        {
            // The reply is cast to XDLocalSelection, so a reply of another reference type throws
            // InvalidCastException.
            return (XDLocalSelection)VelteLix.Engine.APIEngine.RunMethod(this, "selection", new object[] {});
        }
        
        public string[] weak()
        {
            return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "weak", new object[] {});
        }
        
        public Weak weak(string wname)
        {
            return (Weak)VelteLix.Engine.APIEngine.RunMethod(this, "weak", new object[] {(int)VelteLix.Engine.APIConstants.PLString, wname});
        }
        
        public Weak weak(string[] wlist)
        {
            return (Weak)VelteLix.Engine.APIEngine.RunMethod(this, "weak", new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, wlist});
        }
        
        public Weak weak(int pow, string wexpr)
        {
            // pow and wexpr are sent as PLInt then PLString; this code passes pow through without
            // checking it.
            return (Weak)VelteLix.Engine.APIEngine.RunMethod(this, "weak", new object[] {(int)VelteLix.Engine.APIConstants.PLInt, pow, (int)VelteLix.Engine.APIConstants.PLString, wexpr});
        }
        
        public string[] xdIntRule()
        {
            return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "xdIntRule", new object[] {});
        }
        
        public Weak xdIntRule(string irule)
        {
            return (Weak)VelteLix.Engine.APIEngine.RunMethod(this, "xdIntRule", new object[] {(int)VelteLix.Engine.APIConstants.PLString, irule});
        }
        
        public Weak xdIntRule(string[] irlist)
        {
            // Like intRule, xdIntRule has string, string-vector and position-plus-string setter
            // forms that differ only in their type codes.
            return (Weak)VelteLix.Engine.APIEngine.RunMethod(this, "xdIntRule", new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, irlist});
        }
        
        public Weak xdIntRule(int pos, string irule)
        {
            return (Weak)VelteLix.Engine.APIEngine.RunMethod(this, "xdIntRule", new object[] {(int)VelteLix.Engine.APIConstants.PLInt, pos, (int)VelteLix.Engine.APIConstants.PLString, irule});
        }
    }
}
