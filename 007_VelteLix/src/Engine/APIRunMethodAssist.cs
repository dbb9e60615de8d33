namespace com.rennetor.api
{
    /// <summary>
    /// Names for the type codes that precede the arguments of APIEngine.RunMethod.
    /// </summary>
    public static class APIRunMethodAssist
    {
        public enum MethodCaller
        {
            CallString = 0,
            CallStringArr = 1,
            CallBool = 3,
            CallInt = 5,
            Call2DDouble = 14
        }
    }
}
