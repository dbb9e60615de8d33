/*
 * Parses a property line of the form name kind key=value ... into Name, Kind and a key/value map.
 * The string constructor and the write-only Property setter both go through Initialize, and a null
 * input leaves the current state untouched.
 */
namespace Rennetor.LiveLink.Excel.Core
{
	using Rennetor.LiveLink.Excel.Core.Interfaces;
	using System;
	using System.Collections.Specialized;
	using System.Text.RegularExpressions;

	public class PropertiesUtil : IPropertiesUtil
	{
		public string Kind
		{
			get;
			private set;
		}

		public string Name
		{
			get;
			private set;
		}

		public string Property
		{
			set
			{
				if (value != null)
				{
					this.Initialize(value);
				}
			}
		}

		public StringDictionary Values
		{
			get;
			private set;
		}

		public PropertiesUtil()
		{
			this.Values = new StringDictionary();
		}

		public PropertiesUtil(string str)
		{
			this.Values = new StringDictionary();
			if (str == null)
			{
				return;
			}
			this.Initialize(str);
		}

		public StringDictionary ExtractValues(string str)
		{
			StringDictionary values = new StringDictionary();
			if (str == null)
			{
				return values;
			}
			// Requires two words, a whitespace and then the rest. For obj line a=1 b="x y", the
			// pairs give a→1 and b→x y. An unquoted value stops at the first non-word character.
			Match match = Regex.Match(str, "(\\w+) (\\w+)\\s(.*)", RegexOptions.Singleline);
			if (!match.Success)
			{
				return values;
			}
			string valuesText = match.Groups[3].Value;
			foreach (Match pair in Regex.Matches(valuesText, "(\\w+)=(\\w+|\".*?\")"))
			{
				string key = pair.Groups[1].Value;
				string text = pair.Groups[2].Value;
				if (text.StartsWith("\""))
				{
					// Strips the surrounding quotes. A key seen twice keeps its last value, and
					// StringDictionary treats keys case-insensitively.
					values[key] = text.Substring(1, text.Length - 2);
				}
				else
				{
					values[key] = text;
				}
			}
			return values;
		}

		public string Get(string key)
		{
			if (!this.Values.ContainsKey(key))
			{
				return null;
			}
			return this.Values[key];
		}

		public string GetKind()
		{
			return this.Kind;
		}

		public string GetName()
		{
			return this.Name;
		}

		public StringDictionary GetValues()
		{
			return this.Values;
		}

		private void Initialize(string str)
		{
			Match match = Regex.Match(str, "(\\w+) (\\w+)");
			if (!match.Success)
			{
				// When two words cannot be found, Name, Kind and Values keep their previous
				// contents.
				return;
			}
			this.Name = match.Groups[1].Value;
			this.Kind = match.Groups[2].Value;
			this.Values = this.ExtractValues(str);
		}
	}
}
