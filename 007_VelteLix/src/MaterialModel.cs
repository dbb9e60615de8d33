/*
 * Declares a group of named parameters. set overloads store string, string array, double or double
 * array values, or a single string or double at a position pos. getString, getStringArray and
 * getValueType read values back. Inputs are added and removed by quantity name, and functions and
 * information items are reached by tag.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface MaterialModel : ModelEntity, PrimitiveModelEntity, ParameterContainer
    {
        MaterialModel addInput(string quantity);
        string descr(string pname);
        MaterialModel descr(string pname, string descr);
        FeatureInfoList featureInfo();
        FeatureInfo featureInfo(string tag);
        FunctionFeatureList func();
        FunctionFeature func(string tag);
        string getString(string pname);
        string[] getStringArray(string pname);
        string getValueType(string name);
        bool hasParam(string pname);
        InformationList info();
        Information info(string name);
        string[] input();
        MaterialModel removeInput(string quantity);
        MaterialModel removeOutput(string quantity);
        MaterialModel removeParam(string property);
        MaterialModel set(string pname, string value);
        MaterialModel set(string pname, string[] value);
        MaterialModel set(string pname, double value);
        MaterialModel set(string pname, double[] value);
        /// <summary>
        /// The pos overloads take one position within the parameter instead of a whole array value.
        /// </summary>
        MaterialModel set(string pname, int pos, string value);
        MaterialModel set(string pname, int pos, double value);
        int[] size(string pname);
        /// <summary>
        /// size(pname, int[]) returns MaterialModel for chaining, while size(pname) returns an
        /// int[].
        /// </summary>
        MaterialModel size(string pname, int[] size);
    }
}
