namespace VelteLix
{
    public class TableFeatureImpl : ResultBaseFeatureImpl, TableFeature
    {
        internal TableFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
        
        public void addColumns(string[] headers, double[][] realData)
        {
            // headers is tagged PLStringVector and realData is tagged PLDoubleMatrix; the jagged
            // array is sent as one argument, and its shape is not compared with headers here.
            VelteLix.Engine.APIEngine.RunMethod(this, "addColumns", new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, headers, (int)VelteLix.Engine.APIConstants.PLDoubleMatrix, realData});
        }
        
        public void addColumns(string[] headers, double[][] realData, double[][] imagData)
        {
            // The imaginary matrix is added as a third pair after the real one, so the engine
            // receives two PLDoubleMatrix arguments in that order.
            VelteLix.Engine.APIEngine.RunMethod(this, "addColumns", new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, headers, (int)VelteLix.Engine.APIConstants.PLDoubleMatrix, realData, (int)VelteLix.Engine.APIConstants.PLDoubleMatrix, imagData});
        }
        
        public void addRow(double[] realData)
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "addRow", new object[] {(int)VelteLix.Engine.APIConstants.PLDoubleVector, realData});
        }
        
        public void addRow(double[] realData, double[] imagData)
        {
            // The real and imaginary rows are sent as two PLDoubleVector arguments, real first,
            // and their lengths are not compared here.
            VelteLix.Engine.APIEngine.RunMethod(this, "addRow", new object[] {(int)VelteLix.Engine.APIConstants.PLDoubleVector, realData, (int)VelteLix.Engine.APIConstants.PLDoubleVector, imagData});
        }
        
        public void clearTableData()
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "clearTableData", new object[] {});
        }
        
        public TableFeatureList feature()
        {
            // The reply is cast to TableFeatureList, so a reply of another reference type throws
            // InvalidCastException and a null reply passes through as null.
            return (TableFeatureList)VelteLix.Engine.APIEngine.RunMethod(this, "feature", new object[] {});
        }
        
        public string[] getColumnHeaders()
        {
            return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getColumnHeaders", new object[] {});
        }
        
        public double[][] getFilledImag()
        {
            return (double[][])VelteLix.Engine.APIEngine.RunMethod(this, "getFilledImag", new object[] {});
        }
        
        public double[][] getFilledReal()
        {
            return (double[][])VelteLix.Engine.APIEngine.RunMethod(this, "getFilledReal", new object[] {});
        }
        
        public double[][] getImag()
        {
            return (double[][])VelteLix.Engine.APIEngine.RunMethod(this, "getImag", new object[] {});
        }
        
        public double[] getImagRow(int index)
        {
            // index is sent tagged PLInt; whether it counts from zero and what happens out of
            // range are decided by the engine.
            return (double[])VelteLix.Engine.APIEngine.RunMethod(this, "getImagRow", new object[] {(int)VelteLix.Engine.APIConstants.PLInt, index});
        }
        
        public int getNRows()
        {
            // This is an unboxing cast to int, so a null or non-int reply throws instead of giving
            // a row count.
            return (int)VelteLix.Engine.APIEngine.RunMethod(this, "getNRows", new object[] {});
        }
        
        public double[][] getReal()
        {
            return (double[][])VelteLix.Engine.APIEngine.RunMethod(this, "getReal", new object[] {});
        }
        
        public double[] getRealRow(int index)
        {
            return (double[])VelteLix.Engine.APIEngine.RunMethod(this, "getRealRow", new object[] {(int)VelteLix.Engine.APIConstants.PLInt, index});
        }
        
        public string[][] getTableData(bool fullPrecision)
        {
            // fullPrecision is tagged PLBoolean, and the cells come back as strings rather than as
            // the doubles that getReal returns.
            return (string[][])VelteLix.Engine.APIEngine.RunMethod(this, "getTableData", new object[] {(int)VelteLix.Engine.APIConstants.PLBoolean, fullPrecision});
        }
        
        public string[] getTableRow(int index, bool fullPrecision)
        {
            // index and fullPrecision are sent in that order, as a PLInt pair and then a PLBoolean
            // pair.
            return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getTableRow", new object[] {(int)VelteLix.Engine.APIConstants.PLInt, index, (int)VelteLix.Engine.APIConstants.PLBoolean, fullPrecision});
        }
        
        public void importData(string filename)
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "importData", new object[] {(int)VelteLix.Engine.APIConstants.PLString, filename});
        }
        
        public bool isComplex()
        {
            return (bool)VelteLix.Engine.APIEngine.RunMethod(this, "isComplex", new object[] {});
        }
        
        public void loadFile(string path)
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "loadFile", new object[] {(int)VelteLix.Engine.APIConstants.PLString, path});
        }
        
        public void loadFile(string path, string sheet, string range)
        {
            // sheet and range are sent as plain PLString values after path; this code does not
            // parse or check them.
            VelteLix.Engine.APIEngine.RunMethod(this, "loadFile", new object[] {(int)VelteLix.Engine.APIConstants.PLString, path, (int)VelteLix.Engine.APIConstants.PLString, sheet, (int)VelteLix.Engine.APIConstants.PLString, range});
        }
        
        public void removeColumn(int index)
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "removeColumn", new object[] {(int)VelteLix.Engine.APIConstants.PLInt, index});
        }
        
        public void removeRow(int index)
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "removeRow", new object[] {(int)VelteLix.Engine.APIConstants.PLInt, index});
        }
        
        public void save(string filename)
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "save", new object[] {(int)VelteLix.Engine.APIConstants.PLString, filename});
        }
        
        public void save(string filename, bool fullPrecision)
        {
            // This sends the same remote name as the one-argument overload, and the engine tells
            // them apart only by the extra PLBoolean pair.
            VelteLix.Engine.APIEngine.RunMethod(this, "save", new object[] {(int)VelteLix.Engine.APIConstants.PLString, filename, (int)VelteLix.Engine.APIConstants.PLBoolean, fullPrecision});
        }
        
        public void saveFile(string path)
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "saveFile", new object[] {(int)VelteLix.Engine.APIConstants.PLString, path});
        }
        
        public void saveFile(string path, string sheet, string range, bool includeHeaders, bool overwrite)
        {
            // Five pairs are sent in a fixed order: path, sheet, range, includeHeaders, overwrite.
            // Swapping the two booleans at a call site still compiles but changes which flag the
            // engine sees.
            VelteLix.Engine.APIEngine.RunMethod(this, "saveFile", new object[] {(int)VelteLix.Engine.APIConstants.PLString, path, (int)VelteLix.Engine.APIConstants.PLString, sheet, (int)VelteLix.Engine.APIConstants.PLString, range, (int)VelteLix.Engine.APIConstants.PLBoolean, includeHeaders, (int)VelteLix.Engine.APIConstants.PLBoolean, overwrite});
        }
        
        public void setColumnHeaders(string[] value)
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "setColumnHeaders", new object[] {(int)VelteLix.Engine.APIConstants.PLStringVector, value});
        }
        
        public void setTableData(double[][] realData)
        {
            VelteLix.Engine.APIEngine.RunMethod(this, "setTableData", new object[] {(int)VelteLix.Engine.APIConstants.PLDoubleMatrix, realData});
        }
        
        public void setTableData(double[][] realData, double[][] imagData)
        {
            // Both parts are sent in one call, real matrix first and imaginary second, each tagged
            // PLDoubleMatrix.
            VelteLix.Engine.APIEngine.RunMethod(this, "setTableData", new object[] {(int)VelteLix.Engine.APIConstants.PLDoubleMatrix, realData, (int)VelteLix.Engine.APIConstants.PLDoubleMatrix, imagData});
        }
    }
}
