namespace Rennetor.LiveLink.Excel.Core
{
	using Rennetor.LiveLink.Excel.Core.Interfaces;
	using System;
	using System.Collections.Specialized;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Parses text of the form "name kind key=value ..." into a name, a kind and a key/value
	/// dictionary.
	/// </summary>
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

		/// <summary>
		/// Null is ignored, so the previous parse stays in place.
		/// </summary>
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
			StringDictionary stringDictionaries = new StringDictionary();
			if (str == null)
			{
				return stringDictionaries;
			}
			// Needs two words and whitespace before the values. Values are single words or quoted
			// strings; quotes are removed, and a repeated key keeps the last value.
			Match match = Regex.Match(str, "(\\w+) (\\w+)\\s(.*)", RegexOptions.Singleline);
			if (!match.Success)
			{
				return stringDictionaries;
			}
			string value = match.Groups[3].Value;
			foreach (Match match1 in Regex.Matches(value, "(\\w+)=(\\w+|\".*?\")"))
			{
				string value1 = match1.Groups[1].Value;
				string str1 = match1.Groups[2].Value;
				if (str1.StartsWith("\""))
				{
					stringDictionaries[value1] = str1.Substring(1, str1.Length - 2);
				}
				else
				{
					stringDictionaries[value1] = str1;
				}
			}
			return stringDictionaries;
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

		/// <summary>
		/// If the text has no two-word head, every field keeps its earlier value.
		/// </summary>
		private void Initialize(string str)
		{
			Match match = Regex.Match(str, "(\\w+) (\\w+)");
			if (!match.Success)
			{
				return;
			}
			this.Name = match.Groups[1].Value;
			this.Kind = match.Groups[2].Value;
			this.Values = this.ExtractValues(str);
		}
	}
}
