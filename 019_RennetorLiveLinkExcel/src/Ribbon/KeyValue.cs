namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// One row of the backstage model status: a localised label and its value.
    /// </summary>
    public class KeyValue
    {
        public KeyValue(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
