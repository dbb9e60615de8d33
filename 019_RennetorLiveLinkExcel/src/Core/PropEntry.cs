/*
 * Stores one named property as raw text and parses it on demand into the typed shape each getter
 * asks for. SetDefaultValue records the name, the property type and the fallback text used when no
 * value has been set; SetValue supplies the raw text.
 */
using System;
using System.Linq;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
	public class PropEntry : IPropEntry
	{
		private PropTypes type;

		private string defaultvalue;

		public string PropValue
		{
			get;
			private set;
		}

		public string Name
		{
			get;
			private set;
		}

		public PropEntry()
		{
		}

		public double[][] GetDoubleMatrix()
		{
			if (string.IsNullOrWhiteSpace(this.PropValue))
			{
				return new double[0][];
			}
			// Rows are separated by ':' and cells by ';', so "1;2:3" becomes [[1, 2], [3]], and an
			// empty segment yields an empty row. Numbers are parsed in the current culture.
			string[] parts = this.PropValue.Split(new char[] { ':' });
			return (
				from i in parts
				select (string.IsNullOrWhiteSpace(i) ? new double[0] : (
					from d in i.Split(new char[] { ';' })
					select double.Parse(d)).ToArray())).ToArray();
		}

		public int GetInt()
		{
			// Only a null value falls back to the default; an empty string is parsed as is.
			if (this.PropValue == null)
			{
				return int.Parse(this.defaultvalue);
			}
			return int.Parse(this.PropValue);
		}

		public int[] GetIntArray()
		{
			if (string.IsNullOrWhiteSpace(this.PropValue))
			{
				return new int[0];
			}
			string[] parts = this.PropValue.Split(new char[] { ',' });
			int[] values = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				values[i] = int.Parse(parts[i]);
			}
			return values;
		}

		public int[] GetIntArray(int offset)
		{
			if (string.IsNullOrWhiteSpace(this.PropValue))
			{
				return new int[0];
			}
			string[] parts = this.PropValue.Split(new char[] { ',' });
			int[] values = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				// Each parsed number is shifted by offset, so "0,2" with offset 1 gives [1, 3].
				values[i] = int.Parse(parts[i]) + offset;
			}
			return values;
		}

		public string GetString()
		{
			if (this.PropValue == null)
			{
				return this.defaultvalue;
			}
			return this.PropValue;
		}

		public string[] GetStringArray()
		{
			if (string.IsNullOrWhiteSpace(this.PropValue))
			{
				return new string[0];
			}
			// Lines are split on Environment.NewLine only, and empty entries are kept.
			return this.PropValue.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
		}

		public void SetDefaultValue(string name, string t)
		{
			this.Name = name;
			// t must not be null. Matching ignores case, and an unrecognised type leaves the
			// earlier type and default unchanged.
			string lower = t.ToLowerInvariant();
			if (lower != null)
			{
				if (lower == "propstring")
				{
					this.type = PropTypes.PropString;
					this.defaultvalue = "";
					return;
				}
				else if (lower == "propstringarray")
				{
					this.type = PropTypes.PropStringArray;
					this.defaultvalue = "";
					return;
				}
				else if (lower == "propint")
				{
					this.type = PropTypes.PropInt;
					this.defaultvalue = "1";
					return;
				}
				else if (lower == "propintarray")
				{
					this.type = PropTypes.PropIntArray;
					this.defaultvalue = "1";
					return;
				}
				else if (lower == "propdoublematrix")
				{
					this.type = PropTypes.PropDoubleMatrix;
					this.defaultvalue = "";
					return;
				}
			}
		}

		public void SetValue(string value)
		{
			this.PropValue = value;
		}
	}
}
