/*
 * A named property whose value is set as text and read back as an int, a string or arrays; one
 * GetIntArray overload takes an offset.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IPropEntry {
        int GetInt();
        int[] GetIntArray();
        int[] GetIntArray(int offset);
        string GetString();
        string[] GetStringArray();
        string Name { get; }
        string PropValue { get; }
        void SetDefaultValue(string name, string t);
        void SetValue(string value);
    }
}
