/*
 * Holds a typed set of named dialog values built from a schema string such as
 * "expr=PropString,idx=PropIntArray", fills it from tag text and converts each value back out
 * through PropEntry. The constructor fixes which names exist: SetFromString ignores unknown keys,
 * the Set and Get methods throw KeyNotFoundException for names outside the schema, and only
 * SetUnchecked adds new names, typed as PropString. ToString lists entries as "name = value" pairs
 * separated by commas.
 */
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core {
    public class DialogProperties : IDialogProperties {
        readonly Dictionary<string, PropEntry> properties;

        public DialogProperties(string data) {
            properties = new Dictionary<string, PropEntry>();
            Setup( data );
        }

        /// <summary>
        /// Splits on ',' and then on '=', so every item needs both a name and a type; an item
        /// without '=' throws IndexOutOfRangeException, and a repeated name makes Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        void Setup(string data) {
            //our tag entry, split into the variable pairs
            string[] pairs = data.Split(',');

            foreach (string pair in pairs )
            {
                //split into name-type pair
                string[] nameVarPair = pair.Split('=');

                //Set the entry in the property-parameter list
                PropEntry pe = new PropEntry();
                pe.SetDefaultValue(nameVarPair[0], nameVarPair[1]);

                properties.Add(nameVarPair[0], pe);
            }
        }

        public void SetFromString(string str) {

            PropertiesUtil util= new PropertiesUtil();

            // StringDictionary stores its keys in lower case, so only schema names written in
            // lower case can match here; keys from the text that are not in the schema are
            // dropped.
            StringDictionary stringDictionary = util.ExtractValues( str );

            foreach (DictionaryEntry de in stringDictionary) {

                if ( properties.ContainsKey( (string) de.Key ) ) {
                    PropEntry pe = properties[(string) de.Key];
                    pe.SetValue( (string) de.Value );
                }
            }
        }

        public void Set(string name, string value) {

            PropEntry pe = properties[name];
            pe.SetValue(value);
        }

        public void SetUnchecked(string name, string value) {
            if ( properties.ContainsKey( name ) ) {
                Set( name, value );
            } else {
                PropEntry pe = new PropEntry();
                pe.SetDefaultValue( name, "PropString" );
                pe.SetValue( value );
                properties.Add( name, pe );
            }
        }

        /// <summary>
        /// Booleans are stored as "1" or "0", which GetBool reads back.
        /// </summary>
        public void SetUnchecked(string name, bool value) {
            if (properties.ContainsKey(name)) {
                Set(name, value);
            } else {
                PropEntry pe = new PropEntry();
                pe.SetDefaultValue(name, "PropString");
                pe.SetValue(value ? "1" : "0");
                properties.Add(name, pe);
            }
        }

        public void Set(string name, bool value) {

            PropEntry pe = properties[name];
            pe.SetValue(value ? "1" : "0");
        }

        public void Set(string name, int value) {

            PropEntry pe = properties[name];
            pe.SetValue(value.ToString());
        }

        /// <summary>
        /// Stored as comma-joined text, e.g. {1,2,3} becomes "1,2,3".
        /// </summary>
        public void Set(string name, int[] value) {

            string str = string.Join( ",", value );

            PropEntry pe = properties[name];
            pe.SetValue(str);
        }

        /// <summary>
        /// Rows are joined with ':' and values within a row with ';', so {{1,2},{3}} becomes
        /// "1;2:3"; a null array, an array with no rows or an empty first row stores "".
        /// </summary>
        public void Set(string name, double[][] value) {
            PropEntry pe = properties[name];
            pe.SetValue( value != null && value.Any() && value[0].Any() ? 
                    string.Join( ":", value.Select( doubles => string.Join( ";", doubles.Select( d => d.ToString() ) ) ) ) : 
                        "" );
        }

        public string GetString(string name) {

            PropEntry pe = properties[name];
            return pe.GetString();
        }

        public int GetInt(string name) {

            PropEntry pe = properties[name];
            return pe.GetInt();
        }

        /// <summary>
        /// Any stored integer other than 1, including 0 or -1, reads as false.
        /// </summary>
        public bool GetBool(string name) {

            PropEntry pe = properties[name];
            if (pe.GetInt() != 1) {
                return false;
            }
            return true;
        }

        public int[] GetIntArray(string name) {
            PropEntry pe = properties[name];
            return pe.GetIntArray();
        }

        public string[] GetStringArray(string name) {
            PropEntry pe = properties[name];
            return pe.GetStringArray();
        }

        /// <summary>
        /// returns an int Array.
        /// Missing entries can be filled up with an offset
        /// </summary>
        /// <param name="name"></param>
        public int[] GetIntArray(string name, int offset) {
            PropEntry pe = properties[name];
            return pe.GetIntArray(offset);
        }

        public double[][] GetDoubleMatrix(string name) {

            PropEntry pe = properties[name];
            return pe.GetDoubleMatrix();
        }

        public override string ToString() {
            StringBuilder buf = new StringBuilder();

            bool first = true;
            foreach ( PropEntry pe in properties.Values) {
                if ( !first ) {
                    buf.Append(", ");
                }

                first = false;
                buf.Append(pe.Name);
                buf.Append(" = ");
                buf.Append(pe.PropValue);
            }

            return buf.ToString();
        }
    }
}
