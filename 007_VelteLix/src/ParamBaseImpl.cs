/*
 * Evaluates named parameters and moves parameter tables to and from files by forwarding each call
 * to APIEngine.RunMethod. Each call sends a method name and an object[] of type-code and value
 * pairs in argument order. All overloads of one method send the same name, so only the pairs tell
 * them apart. Results are cast from object: evaluate unboxes a double, evaluateComplex casts to
 * double[] and evaluateUnit to string, while the load and save methods return nothing.
 */
using VelteLix.Engine;

namespace VelteLix
{
	public class ParamBaseImpl : ExpressionBaseImpl, ParamBase, ExpressionBase, ModelEntity, PrimitiveModelEntity
	{
		internal ParamBaseImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{

		}
		/// <summary>
		/// Unboxing with (double) needs the engine to return a boxed double exactly. A boxed float
		/// or int would throw InvalidCastException, and null would throw NullReferenceException,
		/// instead of being converted.
		/// </summary>
		public double evaluate(string name)
		{
			return (double) APIEngine.RunMethod(this, "evaluate", new object[] { (int)APIConstants.PLString, name });
		}
		public double evaluate(string name, string unit)
		{
			return (double) APIEngine.RunMethod(this, "evaluate", new object[] { (int)APIConstants.PLString, name, (int)APIConstants.PLString, unit });
		}
		/// <summary>
		/// Returns the engine's double[] as it is; nothing here indexes or checks its length.
		/// </summary>
		public double[] evaluateComplex(string name)
		{
			return (double[]) APIEngine.RunMethod(this, "evaluateComplex", new object[] { (int)APIConstants.PLString, name });
		}
		public double[] evaluateComplex(string name, string unit)
		{
			return (double[]) APIEngine.RunMethod(this, "evaluateComplex", new object[] { (int)APIConstants.PLString, name, (int)APIConstants.PLString, unit });
		}
		public string evaluateUnit(string name)
		{
			return (string) APIEngine.RunMethod(this, "evaluateUnit", new object[] { (int)APIConstants.PLString, name });
		}
		public void loadFile(string path)
		{
			APIEngine.RunMethod(this, "loadFile", new object[] { (int)APIConstants.PLString, path });
		}
		/// <summary>
		/// The delimiter's type code comes from DataTypeSerializer.CLASS_CHAR rather than
		/// APIConstants, and unlike the other codes in the array it is placed without an int cast.
		/// </summary>
		public void loadFile(string path, char delim)
		{
			APIEngine.RunMethod(this, "loadFile", new object[] { (int)APIConstants.PLString, path, Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_CHAR, delim });
		}
		public void loadFile(string path, string sheet, string range)
		{
			APIEngine.RunMethod(this, "loadFile", new object[] { (int)APIConstants.PLString, path, (int)APIConstants.PLString, sheet, (int)APIConstants.PLString, range });
		}
		public void loadFile(string path, char delim, bool separateUnitColumns)
		{
			APIEngine.RunMethod(this, "loadFile", new object[] { (int)APIConstants.PLString, path, Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_CHAR, delim, (int)APIConstants.PLBoolean, separateUnitColumns });
		}
		public void loadFile(string path, string sheet, string range, bool separateUnitColumns)
		{
			APIEngine.RunMethod(this, "loadFile", new object[] { (int)APIConstants.PLString, path, (int)APIConstants.PLString, sheet, (int)APIConstants.PLString, range, (int)APIConstants.PLBoolean, separateUnitColumns });
		}
		public void saveFile(string path)
		{
			APIEngine.RunMethod(this, "saveFile", new object[] { (int)APIConstants.PLString, path });
		}
		public void saveFile(string path, char delim)
		{
			APIEngine.RunMethod(this, "saveFile", new object[] { (int)APIConstants.PLString, path, Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_CHAR, delim });
		}
		public void saveFile(string path, char delim, bool separateUnitColumns)
		{
			APIEngine.RunMethod(this, "saveFile", new object[] { (int)APIConstants.PLString, path, Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_CHAR, delim, (int)APIConstants.PLBoolean, separateUnitColumns });
		}
		/// <summary>
		/// Five arguments become ten array entries: path, sheet and range as PLString pairs,
		/// followed by includeHeaders and overwrite as PLBoolean pairs, in that order.
		/// </summary>
		public void saveFile(string path, string sheet, string range, bool includeHeaders, bool overwrite)
		{
			APIEngine.RunMethod(this, "saveFile", new object[] { (int)APIConstants.PLString, path, (int)APIConstants.PLString, sheet, (int)APIConstants.PLString, range, (int)APIConstants.PLBoolean, includeHeaders, (int)APIConstants.PLBoolean, overwrite });
		}
		public void saveFile(string path, string sheet, string range, bool includeHeaders, bool overwrite, bool separateUnitColumns)
		{
			APIEngine.RunMethod(this, "saveFile", new object[] { (int)APIConstants.PLString, path, (int)APIConstants.PLString, sheet, (int)APIConstants.PLString, range, (int)APIConstants.PLBoolean, includeHeaders, (int)APIConstants.PLBoolean, overwrite, (int)APIConstants.PLBoolean, separateUnitColumns });
		}
	}
}
