namespace VelteLix.Engine
{
    /// <summary>
    /// The type codes that precede each argument of a server call, as PrimitiveDataTypeSerializer
    /// reads them (the CLASS_* codes of DataTypeSerializer).
    /// </summary>
    public enum APIConstants
    {
        PLString = 0,
        PLStringVector = 1,
        PLStringMatrix = 2,
        PLBoolean = 3,
        PLInt = 5,
        PLIntVector = 6,
        PLIntMatrix = 7,
        PLDouble = 12,
        PLDoubleVector = 13,
        PLDoubleMatrix = 14
    }
}
