namespace Rennetor.NData
{
    /// <summary>
    /// The result of an API call: a model object by its class name and ids, or else a value in
    /// the argument codec (a type code, a set marker and the value; one null marker for null).
    /// </summary>
    public class NAPIReturnValue
    {
        public string ClassName { get; set; }

        public int ModelID { get; set; }

        public int ObjectID { get; set; }

        public int[] ObjectLocation { get; set; }

        public byte[] Value { get; set; }
    }
}
