namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    ///<summary>
    /// Interface for dialog proprties class.
    ///</summary>
    public interface IDialogProperties
    {
        /// <summary>
        /// return the value as a double[][] from the string representation
        /// </summary>
        double[][] GetDoubleMatrix(string name);

        /// <summary>
        /// Typed accessors for named dialog settings stored as text.
        /// </summary>
        bool GetBool(string name);

        int GetInt(string name);

        int[] GetIntArray(string name);

        /// <summary>
        /// Reads an int array with the given offset applied.
        /// </summary>
        int[] GetIntArray(string name, int offset);

        string GetString(string name);

        void Set(string name, bool value);

        void Set(string name, int value);

        void Set(string name, int[] value);

        void Set(string name, string value);

       /// <summary>
       /// Loads all settings from the text made by ToString.
       /// </summary>
       void SetFromString(string text);

        /// <summary>
        /// Sets a value without the checks applied by Set.
        /// </summary>
        void SetUnchecked(string name, bool value);

        void SetUnchecked(string name, string value);

        string ToString();
        string[] GetStringArray(string p);
    }
}
