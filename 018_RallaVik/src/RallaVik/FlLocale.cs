/*
 * Translates UI strings for one process-wide locale and loads the key=value preference files that
 * can choose that locale. FlLocale is a lazily built singleton. On first use it picks a locale
 * from a system property, then from the preferences, then en_US. It then unpacks each bundle's
 * locale files from plugin archives and loads one dictionary per bundle. Its getString family
 * sends keys through lookupString, which strips '#' parameters and '@' appended keys, searches the
 * dictionaries in order, falls back to the key itself, then puts the parameters back, translates
 * the appends and applies English title case. LightweightPreferences merges user,
 * installation-default and security preference files, and while reading may redirect to an older
 * version's directory, copy its client files and record this in marker files described by the
 * Migration struct.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Rennetor.Logging;
using Util;

namespace RallaVik
{
	/// <summary>
	/// Every public member is static and delegates to one shared instance, so a locale set through
	/// setLocale affects all callers; on a locale change the instance's dictionaries are replaced,
	/// not merged.
	/// </summary>
	public class FlLocale
	{       
		/// <summary>
		/// Chooses when lookupString applies doCapitalize: NEVER skips it, BEFOREPARAMETERS
		/// title-cases the translation before '#' values and appended texts are inserted, and
		/// AFTERPARAMETERS title-cases the finished string including them.
		/// </summary>
		private enum Capitalize { NEVER, BEFOREPARAMETERS, AFTERPARAMETERS };

		/// <summary>
		/// Supported locale codes, underscore-separated. Every bundle is unpacked for each of them,
		/// createInstance falls back to en_US for anything else, and DetermineRennetorLanguage
		/// picks the first entry that starts with the language plus '_'.
		/// </summary>
		public static readonly string[] AllLocales = { "zh_CN", "zh_TW", "en_US", "fr_FR", "de_DE", "it_IT", "ja_JP", "ko_KR", "es_ES", "sv_SE", "pt_PT", "nl_NL", "hi_IN" };
        /// <summary>
        /// Preference name whose value supplies the locale when the cs.locale system property is
        /// absent or not in AllLocales.
        /// </summary>
        public static readonly string LocalPreferenceKey = "general.language.language";
		/// <summary>
		/// A translation that begins with this text has it removed as the last step of
		/// lookupString, before trimming.
		/// </summary>
		public static readonly string TRANSLATE_TAG = "$TRANSLATE$";
		/// <summary>
		/// Matches a '#' and the text up to the next '#' or the end, which is one parameter; for
		/// example, "Page#3#7" gives the matches "#3" and "#7".
		/// </summary>
		private static readonly Regex paramPattern = new Regex("[#][^#]*");
		/// <summary>
		/// Matches an '@' and the text up to the next '@' or the end, which is one key to translate
		/// and append; because '#' is not excluded, "A@B#1" yields the single append "B#1".
		/// </summary>
		private static readonly Regex appendPattern = new Regex("[@][^@]*");
		/// <summary>
		/// Delimiters that separate words for title capitalization; SplitWithDelimeters keeps the
		/// matched characters as elements of their own.
		/// </summary>
		private static readonly Regex capitalizePattern = new Regex(@"[\s-/\(]");
		
		/// <summary>
		/// Lower-case words that doCapitalize leaves unchanged unless they are the first or last
		/// element; matching is exact and case-sensitive.
		/// </summary>
		private List<string> nonCapital = new List<string>();
		/// <summary>
		/// Dictionaries searched by plain getString: all resource bundles in
		/// LocaleBundle.ResourceBundles order, followed by all error bundles.
		/// </summary>
		private List<Dictionary<string, string>> allDicts = new List<Dictionary<string, string>>();
		/// <summary>
		/// Resource-bundle dictionaries only, searched by the getString overloads that take a
		/// capitalize flag.
		/// </summary>
		private List<Dictionary<string, string>> resourceDicts = new List<Dictionary<string, string>>();
		/// <summary>
		/// Set only after both bundle lists unpack without an exception, so a failed unpack is
		/// tried again on the next call.
		/// </summary>
		private static bool isResourcesUnPacked = false;

		private string locale;
		/// <summary>
		/// True only for en_US; doCapitalize and getUpperCaseString leave text unchanged for every
		/// other locale.
		/// </summary>
		private bool useTitleCapitalization;
		/// <summary>
		/// Volatile so that the unlocked first check in flLocale sees the flag only after
		/// flLocaleInstance has been assigned.
		/// </summary>
		private static volatile bool isInstanceCreated = false;
		private static object instanceCreationLock = new Object();
		private static FlLocale flLocaleInstance;

		/// <summary>
		/// Private: the single instance comes from createInstance, which unpacks resources before
		/// this constructor loads dictionaries through doSetLocale.
		/// </summary>
		private FlLocale(string locale)
		{
			Logger.Log("Constructing a FlLocale:" + locale);
			this.initNonCapital();
			this.doSetLocale(locale);
		}

		/// <summary>
		/// Double-checked lazy creation. The second test inside the lock stops two threads that
		/// both passed the first test from building two instances, and the flag is set after the
		/// instance field, so a reader that sees true gets a constructed instance.
		/// </summary>
		private static FlLocale flLocale
		{
			get 
			{
				if (!isInstanceCreated)
				{ 
					lock(instanceCreationLock)
					{
						if(!isInstanceCreated)
						{
							flLocaleInstance = createInstance();
							isInstanceCreated = true;
						}
					}
				}
				return flLocaleInstance;
			}
		}

		/// <summary>
		/// Locale precedence is the cs.locale property if it names a supported locale, then the
		/// preference value, then en_US; a preference value that is not in AllLocales also falls
		/// back to en_US.
		/// </summary>
		private static FlLocale createInstance()
		{
			var localeName = SystemUtil.GetProperty ("cs.locale");
			if (!AllLocales.Contains (localeName)) {
				
				if (localeName == null) {
					Logger.Log ("FlLocale - SystemProperties do not contain any locale setting.");
				} else {
					Logger.Log ("FlLocale - SystemProperty's locale " + localeName + " is unknown or not supported.");
				}

				// Reuses an already loaded preferences instance if there is one; otherwise this
				// reads the preference files, which can run the migration steps in
				// LightweightPreferences.
				var prefs = LightweightPreferences.getInstance (forceLoadPrefs: false);

				if (!prefs.NameToValue.TryGetValue (LocalPreferenceKey, out localeName)) {
					localeName = getDefaultLocale ();
					Logger.Log ("Preferences do not have locale setting, default locale:" + localeName + " is used instead.");
				}
				if (!AllLocales.Contains (localeName)) {
					Logger.Log ("Unknown fetched locale: " + localeName + ", default is used instead.");
					localeName = getDefaultLocale ();
				}
			}
			FlLocale.UnpackResources ();
			return new FlLocale (localeName);
		}

		private static string getDefaultLocale()
		{
			return "en_US";
		}

		/**
     	* Unpack locale resources to the locale root directory.
     	*/
		public static void UnpackResources()
		{
			if (isResourcesUnPacked) return;
			var localeRoot = SystemUtil.GetLocaleRoot ();
			// Plugin archives are looked up by bundle.PluginName under the cs root's plugins
			// directory.
			var jarRoot = SystemUtil.GetCsRoot () + "/plugins";
			doUnpackResources (localeRoot, jarRoot, LocaleBundle.ResourceBundles);
			doUnpackResources (localeRoot, jarRoot, LocaleBundle.ErrorBundles);
			isResourcesUnPacked = true;
		}

		/// <summary>
		/// For each bundle whose archive exists, copies that bundle's path for every locale in
		/// AllLocales into localeRoot/PluginShortName. The first nonzero code from ResourceUnpacker
		/// throws CsException and stops the loop, leaving later bundles and locales uncopied. A
		/// missing archive is skipped and logged only in development mode.
		/// </summary>
		private static void doUnpackResources(string localeRoot, string jarRoot, List<LocaleBundle> bundles)
		{
			foreach(var bundle in bundles)
			{
				string jarFilepath = jarRoot + "/" + bundle.PluginName;
				if (File.Exists (jarFilepath)) {
					string bundlePath = localeRoot + "/" + bundle.PluginShortName;
					foreach(var s in AllLocales)
					{	
						int errorcode = ResourceUnpacker.CopyFromArchive(jarFilepath, bundlePath,
							bundle.GetLocalePath(s), 0);
						if (errorcode != 0)
						{
							throw new CsException("Error when unpacking locale resources. Error code: " + errorcode);
						}
					}
				} else {
					if (SystemUtil.IsDevelop()) {
						Logger.Log ("Missing plugin when unpacking resources: " + jarFilepath);
					}
				}
			}
		}

		/**
	 	* Get locale used for null text translation
	 	*/
		public static string getLocale()
		{
			// Reading this builds the singleton on first use, which includes unpacking resources
			// and loading dictionaries.
			return flLocale.locale;
		}

		/**
	 	* Set, if possible, new translation locale
	 	* @param loc new locale to be used.
	 	*/
		public static void setLocale(string locale)
		{
			// The value is not checked against AllLocales; it is passed to GetDictionary as it is.
			flLocale.doSetLocale(locale);
		}

		/// <summary>
		/// Does nothing when the locale is unchanged, so repeated calls keep the loaded
		/// dictionaries.
		/// </summary>
		private void doSetLocale(string locale)
		{
			if (this.locale == null || !this.locale.Equals(locale))
			{
				this.locale = locale;
				useTitleCapitalization = locale.Equals("en_US");
				// Both lists are cleared and rebuilt so that no dictionary of the previous locale
				// stays searchable; resource dictionaries are added before error ones, which sets
				// the search order in lookupString.
				allDicts.Clear();
				resourceDicts.Clear();
				foreach (var bundle in LocaleBundle.ResourceBundles)
				{
					allDicts.Add(bundle.GetDictionary(locale));
					resourceDicts.Add(bundle.GetDictionary(locale));
				}
				foreach (var bundle in LocaleBundle.ErrorBundles)
				{
					allDicts.Add(bundle.GetDictionary(locale));
				}
			}
		}

		/// <summary>
		/// Maps a .NET culture to a supported locale by splitting its name at the first '-'. For
		/// example, "fr-CA" gives language fr and yields fr_FR, the first AllLocales entry starting
		/// with "fr_". The result is kept only if at least one resource bundle has a non-empty
		/// dictionary for it. Otherwise, or when no entry matches (for example, the invariant
		/// culture with its empty name), en_US is returned.
		/// </summary>
		public static string DetermineRennetorLanguage(CultureInfo culture)
		{
			// The bundles' dictionaries are read once, from the unpacked resources: unpack first.
			UnpackResources();
			int dashPos = culture.Name.IndexOf("-");
			string lang = dashPos >= 0 ? culture.Name.Substring(0, dashPos) : culture.Name;
			string country = dashPos >= 0 ? culture.Name.Substring(dashPos + 1) : String.Empty;

			string result = null;

			// Determine the possible RENNETOR language sets that match the given culture
			if (lang == "zh")
			{
				// The country is everything after the first dash, so "zh-Hant-TW" gives "Hant-TW",
				// which matches none of these and yields zh_CN.
				if (country == "TW" || country == "CHT" || country == "Hant")
					result = "zh_TW";	// Traditional Chinese
				else
					result = "zh_CN";	// Simplified Chinese
			}
			else
			{
				foreach (var searchedLocale in AllLocales) {
					if (searchedLocale.StartsWith(lang + "_"))
					{
						result = searchedLocale;
						break;
					}
				}
			}

            if (result == null)
                return "en_US";

            foreach (var bundle in LocaleBundle.ResourceBundles)
			{
                if (bundle.GetDictionary(result).Count > 0)
                    return result;
			}
            return "en_US";
	    }

		/// <summary>
		/// Searches both resource and error dictionaries and never capitalizes.
		/// </summary>
		public static string getString(string searchedString)
		{
			return flLocale.lookupString(searchedString, true, true, FlLocale.Capitalize.NEVER);
		}

		/**
	 	* Same as getString(String) but if parameter capitalize is true, use title capitalization for the string
	 	*/
		public static string getString(string searchedString, bool capitalize)
		{
			// Capitalizes parameters too by default, so capitalize=true here means
			// AFTERPARAMETERS.
			return getString(searchedString, capitalize, true);
		}

		/**
	 	* Same as getString(String, boolean) but also allows to specify if the parameters should be
	 	* captitalized or not. This allows capitalization of stuff after parameters changes.
	 	* For example, "Redo #" -> "Redo #", whereas "#4481 (redo) locked" -> "#4481 (Redo) Locked"
	 	* There are no cases where a you want to specify parameters to be capitalized but not the rest of
	 	* the string. So calling getString(String, true, false) is always incorrect! 
	 	*/
		public static string getString(string searchedString, bool capitalize, bool capitalizeParameters)
		{
			// With capitalize=false, capitalizeParameters is ignored.
			if (capitalize)
			{
				if (capitalizeParameters)
					return flLocale.lookupString(searchedString, false, true, FlLocale.Capitalize.AFTERPARAMETERS);
				else
					return flLocale.lookupString(searchedString, false, true, FlLocale.Capitalize.BEFOREPARAMETERS);
			}
			return flLocale.lookupString(searchedString, false, true, FlLocale.Capitalize.NEVER);
		}

		/// <summary>
		/// Translates through getString, then upper-cases with en-US rules, but only for the en_US
		/// locale; other locales get the translation unchanged.
		/// </summary>
		public static string getUpperCaseString(string str)
		{
			string res = FlLocale.getString(str);
			if (res != null && flLocale.useTitleCapitalization)
				res = res.ToUpper(new CultureInfo ("en-US", false));

			return res;
		}

		// Replace problematic characters
		public static string encode(string argument)
		{
			// Swaps '#' and '@' for their full-width forms so that a value placed into a key is
			// not taken as a parameter or append marker by extractParameters; insertParameters
			// decodes the values back. For example, "a#b" encoded and placed in "Item#" gives the
			// single parameter "a＃b", which is later shown as "a#b".
			return argument.Replace('#', '＃').Replace('@', '＠');
		}

		public static string decode(string argument)
		{
			// Reverses encode; any full-width '＃' or '＠' becomes the ASCII character, even if
			// encode did not produce it.
			return argument.Replace('＃', '#').Replace('＠', '@');
		}

		/// <summary>
		/// Sets the current thread's culture, then tries by reflection to set CultureInfo's
		/// non-public static fields s_userDefaultCulture and s_userDefaultUICulture to the same
		/// culture. If that throws, the empty catch ignores it and only the current thread is
		/// changed.
		/// </summary>
		public static void SetDefaultCulture(CultureInfo culture)
		{
			Thread.CurrentThread.CurrentCulture = culture;

			Type t = typeof(CultureInfo);
			try
			{
				t.InvokeMember("s_userDefaultCulture", BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static, null, culture, new object[] { culture });
				t.InvokeMember("s_userDefaultUICulture", BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static, null, culture, new object[] { culture });
			}
			catch
			{
			}
		}

		/// <summary>
		/// Title-cases in the current locale, and returns the text unchanged unless that locale is
		/// en_US.
		/// </summary>
		public static string capitalize(string searchedString)
		{
			return flLocale.doCapitalize(searchedString);
		}

		private void initNonCapital()
		{
			nonCapital.Add("a");
			nonCapital.Add("an");
			nonCapital.Add("at");
            nonCapital.Add("and");
			nonCapital.Add("but");
			nonCapital.Add("by");
			nonCapital.Add("dB");
          		nonCapital.Add("for");
			nonCapital.Add("from");
			nonCapital.Add("in");
			nonCapital.Add("an");
			nonCapital.Add("near");
			nonCapital.Add("of");
			nonCapital.Add("off");
			nonCapital.Add("on");
			nonCapital.Add("or");
			nonCapital.Add("so");
			nonCapital.Add("the");
			nonCapital.Add("to");
			nonCapital.Add("vs");
			nonCapital.Add("with");
		}

		/// <summary>
		/// For example, in en_US "save to file" splits into "save", " ", "to", " ", "file". "save"
		/// and "file" are first and last, so they become "Save" and "File", while "to" is in
		/// nonCapital and stays, giving "Save to File". Only the first character is raised, and
		/// one-character words such as "a" are never changed, even first or last.
		/// </summary>
		private string doCapitalize(string searchedString)
		{
			if (searchedString == null || !useTitleCapitalization)
				return searchedString;
			var res = new StringBuilder();
			string[] data = SplitWithDelimeters(capitalizePattern, searchedString);
			for (int i = 0; i < data.Length; i++)
			{
				var word = data[i];
				// Delimiters are elements too, so the first and last elements are the outer words,
				// or empty strings when the text starts or ends with a delimiter.
				if (i == 0 || i == data.Length - 1 || !nonCapital.Contains(word))
				{
					if (word.Length > 1)
						word = word.Substring(0, 1).ToUpper(new CultureInfo ("en-US", false)) + word.Substring(1, word.Length - 1);
				}
				res.Append(word);
			}
			return res.ToString();
		}

		private string lookupString(string searchString, bool searchErrorBundles, bool extractAppends, FlLocale.Capitalize capitalize)
		{
			if (searchString == null)
                return null;

            if (searchString.Trim().Length == 0)
                return searchString;

            if (searchString.Length > 0 && (searchString.ElementAt(0) == '#'))
			{
				if (searchString.Length > 1 && (searchString.ElementAt(1) == '@'))
					return "";
				else
					return searchString.Substring(1);
			}

			string result = null;
			var parameters = new List<string>();
			var appends = new List<string>();

			// Appends are removed first, and everything from the first '@' is cut, so a '#' inside
			// append text goes with the append and is handled when that append is looked up. For
			// example, "Redo#4481@x" leaves appends ["x"], then parameters ["4481"] and the key
			// "Redo".
			if (extractAppends)
				searchString = extractParameters(searchString, appends, appendPattern);
			searchString = extractParameters(searchString, parameters, paramPattern);

			var dicts = resourceDicts;
			if (searchErrorBundles)
				dicts = allDicts;

			// The first dictionary with a hit wins, so an earlier bundle overrides a later one for
			// the same key.
			foreach (var bundle in dicts)
			{
				result = this.searchResourceBundle(searchString, bundle, true);  
				if (result != null)
					break;
			}
			// With no match, a key whose parseString core is empty or parses as a double (under
			// the current culture's number rules) is returned as it is, without logging; for
			// example, "(12)" has the core "12".
			if (result == null)
			{   
				// Look for the case where we have an unknown language specific
				// resource followed by a known language independent one.
				// For example "GeomNode2DPartialCone pco1 (pco1)"
				string[] strParts = parseString(searchString);
				if (strParts[1].Length == 0)
				{
					result = searchString;
				}
				else
				{    
					double shouldfail;
					if (double.TryParse(strParts[1], out shouldfail))
						result = searchString;
				}
			}
			if (result == null)
			{
				double shouldfail;
				if (double.TryParse(searchString, out shouldfail))
					result = searchString;
			}

			// Still unresolved, the key itself is used with underscores shown as spaces, so
			// "Unknown_Item" becomes "Unknown Item"; development mode logs the miss.
			if (result == null)
			{
				result = searchString;
				if (SystemUtil.IsDevelop())
				{
					Logger.Log("Missing resource (" + locale + "): " + result);
				}
				result = result.Replace('_', ' ');
			}
			if (FlLocale.Capitalize.BEFOREPARAMETERS == capitalize)
				result = doCapitalize(result);

			// Parameters are inserted before appends, so '#' characters inside translated appended
			// text are not replaced.
			result = insertParameters(result, parameters);
			result = appendResources(result, appends, searchErrorBundles);

			if (FlLocale.Capitalize.AFTERPARAMETERS == capitalize)
				result = doCapitalize(result);
			if (result.StartsWith(TRANSLATE_TAG))
				result = result.Substring(TRANSLATE_TAG.Length);
			// The whole result is trimmed, so spaces that searchResourceBundle kept from the key's
			// outer characters are dropped here.
			return result.Trim();
		}

		/// <summary>
		/// Adds each match, without its marker character, to parameters in order, and cuts the
		/// string at the first match, so the key is only the text before the first marker. For
		/// example, "Page #3#7" gives ["3","7"] and the key "Page ".
		/// </summary>
		private string extractParameters(string searchedString, List<string> parameters, Regex pattern)
		{
			MatchCollection matches = pattern.Matches(searchedString);
			for (int strIdx = 0; strIdx < matches.Count; strIdx++)
			{
				var match = matches[strIdx];
				parameters.Add(match.Value.Substring(1));
				if (strIdx == 0)
					searchedString = searchedString.Substring(0, match.Index);
			}
			return searchedString;
		}

		/// <summary>
		/// A single value replaces every '#' in the translation; with several values, "#0", "#1"
		/// and so on are replaced by position. For example, "Page #0 of #1" with ["3","7"] gives
		/// "Page 3 of 7". Values are decoded as they are inserted.
		/// </summary>
		private string insertParameters(string searchedString, List<string> parameters)
		{
			if (parameters.Count > 0)
			{
				if (parameters.Count == 1)
				{
					searchedString = searchedString.Replace("#", FlLocale.decode(parameters.ElementAt (0)));
				}
				else
				{
					for (int k = 0; k < parameters.Count; k++)
					{
						searchedString = searchedString.Replace("#" + k, FlLocale.decode(parameters.ElementAt (k)));
					}
				}
			}
			return searchedString;
		}

		/// <summary>
		/// Each append is translated by a recursive lookupString that extracts no further appends,
		/// uses the same bundle choice and never capitalizes; its text is added directly after the
		/// result with no separator.
		/// </summary>
		private string appendResources(string searchedString, List<string> appends, bool searchErrorBundles)
		{
			if (appends.Count > 0)
			{
				var builder = new StringBuilder(searchedString);
				foreach (var append in appends)
				{
					builder.Append(this.lookupString(append, searchErrorBundles, false, FlLocale.Capitalize.NEVER));
				}
				return builder.ToString();
			}
			return searchedString;
		}

		/// <summary>
		/// Finds a translation in one dictionary or returns null. An exact key wins; otherwise the
		/// key is split by parseString and its core looked up, and keepNonLetters puts the outer
		/// characters back. For example, "  Open:" with only "Open" in the dictionary gives "  " +
		/// translation + ":".
		/// </summary>
		private string searchResourceBundle(string searchedString, Dictionary<string, string> bundle, bool keepNonLetters)
		{
			string result = null;
			if (bundle.ContainsKey(searchedString))
				result = bundle[searchedString];
			else
			{
				string[] strParts = parseString(searchedString);
				if (strParts[1].Length > 0)
				// = do a search if "letters"
				{
					if (bundle.ContainsKey(strParts[1]))
					// = first try a complete match, then stepwise backward spaces and
					// tabs
					{
						string translatedSubStr = bundle[strParts[1]];
						if (keepNonLetters)
						{
							result = strParts[0] + translatedSubStr + strParts[2];
						}
						else
							result = translatedSubStr;
					}
					else 
					{
						// The core alone was not found, so this tries prefix, core and ever
						// shorter leading parts of the trailing text, longest first and never the
						// whole trailing text. The prefix is part of the key here, so only the
						// cut-off rest is added back. For example, "Open..." tries "Open.." then
						// "Open.", which matches at j=1 and gives the translation + "..".
						string end = strParts[2];
						for (int j = 0; j < end.Length; j++)
						{
							string searchStr = strParts[0] + strParts[1] + end.Substring(0, end.Length - j - 1);
							if (bundle.ContainsKey(searchStr))
							{
								string translatedSubStr = bundle[searchStr];
								if (keepNonLetters)
								{
									result = translatedSubStr + end.Substring(end.Length  - j - 1);
									break;
								}
								else
									result = translatedSubStr;
								break;
							}
						}
					}
				}
			}
			return result;
		}


		/**
		 * Separates the string into a triplet: unknown resouce, known resource, unknown resource.
		 * Notes:
		 *  - Does not separate digits: "123num456" is one string.
		 *  - A string like ", num" returns ", num" as the second variable and
		 *    "," and ", num" as first and third variable.
		 */
		public static string[] parseString(string str)
		{
			// For example, "  (Foo)" gives "  (", "Foo" and ")".
			char[] letterArray = str.ToCharArray();
			int start = 0;
			int end = letterArray.Length - 1;
			if (end < 0)
				return new string[] { "", "", "" };
			// When no character is valid, start ends past the last index, so the whole string is
			// returned as the first part and the other two parts are empty.
			for ( ; start <= end; start++)
			{
				char c = letterArray[start];
				if (isValidChar(c))
					break;
			}
			// Scans back from the last character but never below start, so a single valid
			// character still yields a one-character core.
			char cEnd = letterArray[end];
			while (end > start && !isValidChar(cEnd))
			{
				cEnd = letterArray[--end];
			}
			end++;
			return new string[] { str.Substring(0, start), str.Substring(start, end - start), str.Substring(end) };
		}

		/// <summary>
		/// Letters, digits, underscore and Unicode symbols such as currency or math signs count as
		/// part of a key; whitespace and punctuation such as '(', ':' and '.' do not.
		/// </summary>
		private static bool isValidChar(char c)
		{
			return char.IsLetterOrDigit(c) || c.CompareTo('_') == 0 || char.IsNumber(c) || char.IsSymbol(c);
		}
	
		/// <summary>
		/// Splits around every regex match and keeps each match as its own element, so words and
		/// delimiters alternate and joining the array restores the input. Two adjacent delimiters
		/// give an empty word between them, and null or empty input gives an empty array.
		/// </summary>
		private string[] SplitWithDelimeters(Regex regex, string searchedString)
		{
			if (searchedString == null || searchedString.Length == 0)
				return new string[0];
			List<string> data = new List<string>();
			int searchStart = 0;
			foreach (Match m in regex.Matches(searchedString))
			{
				data.Add(searchedString.Substring(searchStart, m.Index - searchStart));
				data.Add(m.Value);
				searchStart = m.Index + m.Length;
			}
			data.Add(searchedString.Substring(searchStart));
			return data.ToArray();
		}
		
    } // End of FlLocale

    /// <summary>
    /// Parses key=value preference files into NameToValue, keeping the raw lines in Contents and
    /// InstContents. One shared instance is created on demand. forceLoadPrefs builds a new one that
    /// reads the files again and replaces the shared reference, while callers holding the old one
    /// keep its values.
    /// </summary>
    public class LightweightPreferences
    {
        private static LightweightPreferences Instance = null;

        public static LightweightPreferences getInstance(bool forceLoadPrefs = false)
        {
            if(forceLoadPrefs || Instance == null)
            {
                Instance = new LightweightPreferences();
            }
            return Instance;
        }
        /// <summary>
        /// Merged preference values: the user file, possibly overwritten by installation defaults
        /// and then by installation security preferences, as ReadPrefsFile() decides.
        /// </summary>
        public Dictionary<string, string> NameToValue = new Dictionary<string, string>();
        /// <summary>
        /// Every line of the user preferences file (or of the migrated old file), in order,
        /// including comment lines.
        /// </summary>
        public IList<string> Contents = new List<string>();
        public IList<string> InstContents = new List<string>();
        /// <summary>
        /// Names under the old version directory that are copied into the current preferences
        /// directory during migration; each may be a file or a directory.
        /// </summary>
        private string[] CLIENT_COPY_PATH = {
            "login.properties",
            "materials",
            "knownhosts.prefs"
        };

        /// <summary>
        /// Old version directory names, oldest first; FindOldDirectory walks them from the end so
        /// that the newest existing one is used.
        /// </summary>
        private string[] OLD_VERSION_DIRS = { "v51", "v52", "v52a" };

        /// <summary>
        /// Starts as not migrating, and TestShouldMigrate may replace it. The StringBuilders inside
        /// are references, so text appended through this field collects in the same builders even
        /// though the struct is copied.
        /// </summary>
        private Migration migration = new Migration(false);

        private LightweightPreferences()
        {
            this.ReadPrefsFile();
        }

        /// <summary>
        /// Returns the old version directory name while migrating, "none" once a migration step has
        /// finished or been marked, and "v51" if TestShouldMigrate never replaced the default.
        /// </summary>
        public string GetVersion()
        {
            return migration.oldVersion;
        }

        public bool ShouldMigrate()
        {
            return migration.shouldMigrate;
        }

        /// <summary>
        /// TestShouldMigrate runs first because it may redirect prefsFile to the old version's file
        /// and set shouldMigrate, which earlyMigration checks for each line read.
        /// </summary>
        private void ReadPrefsFile()
        {
            string prefsFile = SystemUtil.GetPreferencesFilename();
            TestShouldMigrate(ref prefsFile);
            bool success = this.ReadPrefsFile(prefsFile, ref NameToValue, ref Contents);
            // Add the installation only defaults, but only if they do not
            // over-write an existing value.
            string instPrefsFile = Path.Combine(SystemUtil.GetCsRoot (), SystemUtil.GetInstallDefaultPrefsFileName ());

            Dictionary<string, string> instNameToValue = new Dictionary<string, string>();
            bool instSuccess = this.ReadPrefsFile(instPrefsFile, ref instNameToValue, ref InstContents);
            // If the user file is missing or unreadable, readable installation defaults replace
            // the values wholesale.
            if (!success) {
                if (instSuccess)
                    NameToValue = instNameToValue;
            } else if (instSuccess) {
                // A bit of hack needed when upgrading retrograde, if the
                // installation defaults are different.
                var key = "installer.installer.uuid";
                string value;
                NameToValue.TryGetValue(key, out value);
                string defaultValue;
                instNameToValue.TryGetValue(key, out defaultValue);
                // A missing key reads as null, so a uuid present in only one file also counts as
                // different. When the two differ, every installation default overwrites the user
                // value; when they are equal, user values stand.
                if (value != defaultValue) {
                    foreach (var entry in instNameToValue) {
                        NameToValue[entry.Key] = entry.Value;
                    }
                }
            }
            // Add the installation security preferences if there (server only).
            string instSecPrefsFile = SystemUtil.GetInstallSecurityPrefsFile();
            Dictionary<string, string> securityToValue = new Dictionary<string, string>();
            IList<string> instSecPrefsContents = new List<string>();
            bool instSecSuccess = this.ReadPrefsFile(instSecPrefsFile, ref securityToValue, ref instSecPrefsContents);
            // Security preferences, when readable, always overwrite values of the same name.
            if (instSecSuccess) {
                foreach (var entry in securityToValue) {
                    NameToValue[entry.Key] = entry.Value;
                }
            }
        }

        /// <summary>
        /// Decides migration from the migration mode and the marker files next to an old version's
        /// preferences. With "on", or with "auto" when the old file exists and neither the marker
        /// nor a current file does, the old file becomes the file to read and migration is active.
        /// An application client also migrates in "auto" when no marker exists.
        /// </summary>
        private void TestShouldMigrate(ref string prefsFile)
        {
            var prefParent = System.IO.Directory.GetParent(prefsFile).FullName;
            String mode = SystemUtil.getMigrationMode();
            if (!this.isCandidateForMigration())
            {
                return;
            }
            // Nothing happens when no old version directory exists.
            string oldVersionDirectory = FindOldDirectory(prefsFile);
            if (oldVersionDirectory != null)
            {
                // Check for migrated state
                // Look for the old preferences file to copy settings from.
                var oldPrefsFile = System.IO.Path.Combine(oldVersionDirectory, Path.GetFileName(prefsFile));
                // Marker file name using v52
                var markerFile = Path.ChangeExtension(oldPrefsFile, ".migr");
                // Marker file name using file
                var markerFileForFiles = Path.Combine(
                    oldVersionDirectory,
                    Path.GetFileNameWithoutExtension(prefsFile) + "files.migr");
                if ("auto".Equals(mode))
                {
                    if (File.Exists(oldPrefsFile) && !File.Exists(markerFile))
                    {
                        File.Exists(prefsFile);
                    }
                }
                var oldVersion = new DirectoryInfo(oldVersionDirectory).Name;
                if ("on".Equals(mode)
                   || "auto".Equals(mode) && File.Exists(oldPrefsFile) && !File.Exists(markerFile) && !File.Exists(prefsFile))
                {
                    migration = new Migration(true, markerFile, oldVersion);
                    prefsFile = oldPrefsFile;
                }
                else if (SystemUtil.IsApplicationClient())
                {
                    if ("on".Equals(mode)
                        || "auto".Equals(mode) && !File.Exists(markerFile))
                    {
                        migration = new Migration(true, markerFile, oldVersion);
                    }
                }
                if ("on".Equals(mode) || !File.Exists(markerFile))
                {
                    migration.textToMarkerFile.AppendLine(TimeStamp());
                    if (migration.shouldMigrate)
                    {
                        // In "auto" mode, files are copied at most once per old directory, because
                        // markerFileForFiles records the copy.
                        if (!File.Exists(markerFileForFiles) || "on".Equals(mode))
                        {
                            // A migrating non-client returns here with migration still active and
                            // the main marker unwritten, so ShouldMigrate stays true for callers;
                            // a client writes the marker at once and resets migration.
                            this.copyFiles(oldVersionDirectory, prefParent, migration.textToMigrationOfFiles);
                            this.WriteFileMarkerFile(markerFileForFiles);
                            if (SystemUtil.IsApplicationClient())
                            {
                                this.WriteMarkerFile();
                                migration = new Migration(false, markerFile, "none");
                            }
                            return;
                        }
                    }
                    // Reached when not migrating or when files were already copied: migration is
                    // reset to "none" and the marker is written with a timestamp, marking this old
                    // directory as handled.
                    migration = new Migration(false, markerFile, "none");
                    migration.textToMarkerFile.AppendLine(TimeStamp());
                    migration.textToMarkerFile.AppendFormat("Markerfile {0} was added.", markerFile);
                    this.WriteMarkerFile();
                }
            }
        }

        /// <summary>
        /// Copies each CLIENT_COPY_PATH entry that exists in the old directory. Directories are
        /// copied recursively with overwrite and files without it, so an existing destination file
        /// makes File.Copy throw IOException, which is logged as a failed copy instead of stopping
        /// the loop.
        /// </summary>
        private void copyFiles(string oldVersionDirectory, string prefParent, StringBuilder log)
        {
            foreach (string file in CLIENT_COPY_PATH)
            {
                string src = System.IO.Path.Combine(oldVersionDirectory, file);
                string dest = System.IO.Path.Combine(prefParent, file);
                if (System.IO.Directory.Exists(src))
                {
                    this.CopyDirectory(src, dest, log);
                }
              
                 if (System.IO.File.Exists(src))
                {
                    try
                    {
                        File.Copy(src, dest);
                        log.AppendFormat("File at {0} was migrated to {1}.{2}", src, dest, Environment.NewLine);
                    } catch (IOException) {
                        log.AppendFormat("Failed to copy {0} to {1}. {2}", src, dest, Environment.NewLine);
                    }
                }
            }

        }

        private bool isCandidateForMigration()
        {
            return true;
        }
     

        /// <summary>
        /// Copies a directory tree depth-first, creating missing destination directories and
        /// overwriting existing files, and logs each created directory and copied file; I/O errors
        /// here are not caught and propagate.
        /// </summary>
        private void CopyDirectory(string sourceDirectoryName, string destionationDirectoryName, StringBuilder log)
        {
            var sourceDirectory = new DirectoryInfo(sourceDirectoryName);

            if (!sourceDirectory.Exists)
            {
                throw new Exception();
            }
            if (!Directory.Exists(destionationDirectoryName))
            {
                Directory.CreateDirectory(destionationDirectoryName);
                log.AppendFormat("Directory at {0} was migrated to {1}.{2}", sourceDirectoryName, destionationDirectoryName, Environment.NewLine);
            }

            FileInfo[] sourceFiles = sourceDirectory.GetFiles();

            foreach (FileInfo file in sourceFiles)
            {
                string destinationFileName = Path.Combine(destionationDirectoryName, file.Name);
                File.Copy(file.FullName, destinationFileName, overwrite: true);
                log.AppendFormat("File at {0} was migrated to {1}.{2}", file.FullName, destinationFileName, Environment.NewLine);
            }

            DirectoryInfo[] sourceDirectories = sourceDirectory.GetDirectories();

            foreach (DirectoryInfo subdirectory in sourceDirectories)
            {
                var destinationSubDirectory = Path.Combine(destionationDirectoryName, subdirectory.Name);
                this.CopyDirectory(subdirectory.FullName, destinationSubDirectory, log);
            }
        }

        private static string TimeStamp()
        {
            // Local time to the minute, in year-month-day form with a literal 'T' before the hour.
            return DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm");
        }


        /// <summary>
        /// Looks two directory levels above the preferences file for the newest existing old
        /// version directory, with a "client" suffix on application clients, so v52aclient is tried
        /// before v52client and v51client; returns null if none exists.
        /// </summary>
        private string FindOldDirectory(string prefsFile)
        {
            // Directory two steps up
            var prefsParent = System.IO.Directory.GetParent(System.IO.Directory.GetParent(prefsFile).FullName).FullName;

            // We are only interested in migrating (some) settings of the client
            // A client is identified by the "client" suffix of the latest
            // prefs directory version
            String suffix = "";
            if (SystemUtil.IsApplicationClient())
            {
                suffix = "client";
            }
            // Search for the newest version
            for (int i = OLD_VERSION_DIRS.Length - 1; i >= 0; i--)
            {
                string dirName = OLD_VERSION_DIRS[i] + suffix;
                string oldVersionDirectory = System.IO.Path.Combine(prefsParent, dirName);
                if (System.IO.Directory.Exists(oldVersionDirectory))
                {
                    return oldVersionDirectory;
                }
            }
            return null;
        }

        /// <summary>
        /// Overwrites the marker file with the collected migration text and logs it; the console
        /// line is printed only when the cs.tmigrationprintdone property is set.
        /// </summary>
        public void WriteMarkerFile()
        {
            using (StreamWriter outPut = new StreamWriter(migration.markeFile))
            {
                outPut.Write(migration.textToMarkerFile.ToString());
            }

            Logger.Log("Migration Information:" + System.Environment.NewLine + migration.textToMarkerFile.ToString());
            if (SystemUtil.GetProperty("cs.tmigrationprintdone") != null)
            {
                System.Console.Out.WriteLine("MIGRATION COMPLETED");
            }
        }

        /// <summary>
        /// Stores the file-copy log; later runs test whether this file exists to skip copying
        /// again.
        /// </summary>
        public void WriteFileMarkerFile(string markerFileForFiles)
        {
            using (StreamWriter outPut = new StreamWriter(markerFileForFiles))
            {
                outPut.Write(migration.textToMigrationOfFiles.ToString());
            }
        }

        /// <summary>
        /// Renames the old key prefix in a raw line before it is parsed; it applies to every line
        /// read while migration is active, including lines from the installation files.
        /// </summary>
        private void earlyMigration(ref string line)
        {
            if (line.StartsWith("graphics.font.usesystem"))
            {
                line = line.Replace("graphics.font.usesystem", "graphics.fonts.usesystem");
            }
        }

        /// <summary>
        /// Reads one file into the given dictionary and line list. Returns false if the file does
        /// not exist, a line fails the XML check or an IOException occurs, and lines read before a
        /// failure stay in both collections.
        /// </summary>
        private bool ReadPrefsFile(string prefsFile, ref Dictionary<string, string> nameToValue, ref IList<string> contents)
        {
            if (!System.IO.File.Exists(prefsFile))
            {
                return false;
            }

            var regex = new Regex("\\\\(.)");

            try
            {
                foreach (string line in System.IO.File.ReadAllLines(prefsFile))
                {
                    

                    string effectiveLine = line;

                    try
                    {
                        // Serializes the line as XElement text only as a check: characters that
                        // XML cannot hold make this throw ArgumentException, which aborts the
                        // whole file.
                        new  System.Xml.Linq.XElement("string", effectiveLine).ToString();
                   
                    }
                    catch (ArgumentException e)
                    {
                        Logger.Log("Failed to load preference file '" + prefsFile + "':  " + e.Message);
                        return false;
                    }


                    if (migration.shouldMigrate)
                    {
                        earlyMigration(ref effectiveLine);
                    }
                    contents.Add(effectiveLine);
                    // Lines that start with '#' are comments. Lines without '=' are kept in
                    // contents but give no value. A repeated name keeps the value of its last
                    // line.
                    if (!effectiveLine.StartsWith("#"))
                    {
                        int eqInx = effectiveLine.IndexOf('=');
                        if (eqInx >= 0)
                        {
                            string name = effectiveLine.Substring (0, eqInx);
                            string value = effectiveLine.Substring(eqInx+1);
                            // Backslash escapes in the value are resolved by dropping the
                            // backslash, so a\=b becomes a=b and C:\\x becomes C:\x; the name is
                            // split at the first '=' and kept as written.
                            value = regex.Replace(value, "$1");
                            nameToValue[name] = value;
                        }
                    }
                }
            }
            catch (IOException e)
            {
                Logger.Log("Failed to load preference file '" + prefsFile + "':  " + e.Message);
                return false;
            }
            return true;
        }

        /**
         * Returns the preferences value as a <code>String[]</code>.
         * If the preference is not set it returns <code>null</code> (contrast this
         * to an empty array that the getValueAsStringArray() method will return).
         */
        public string[] GetStringArray(string prefsName)
        {
            string valueString = null;
            if (NameToValue.ContainsKey(prefsName))
            {
                valueString = NameToValue[prefsName];
            }
            else
            {
                return null;
            }
            if (valueString.Length == 0)
            {
                return new String[0];
            }
            if (valueString == "$N")
            {
                return null;
            }
            // Missing names and "$N" give null, and an empty value gives an empty array. In parts
            // containing '$', "$n" alone gives a null element, "$c" gives ',', "$e" gives nothing
            // and '$' before any other character gives that character. For example, "a$cb,$n,x$$y"
            // gives ["a,b", null, "x$y"].
            string[] strValues = valueString.Split(new char[] { ',' });
            for (int i = 0; i < strValues.Length; i++)
            {
                string val = strValues[i];
                if (val.IndexOf('$') >= 0)
                {
                    if (val == "$n")
                    {
                        val = null;
                    }
                    else
                    {
                        StringBuilder outString = new StringBuilder();
                        for (int j = 0; j < val.Length; j++)
                        {
                            // A '$' as the last character has no following character and is kept
                            // as it is.
                            if (val[j] == '$' && j < val.Length - 1)
                            {
                                char nextChar = val[j + 1];
                                if (nextChar != 'e')
                                {
                                    if (nextChar == 'c')
                                    {
                                        outString.Append(',');
                                    }
                                    else
                                    {
                                        outString.Append(nextChar);
                                    }
                                }
                                j++;
                            }
                            else
                            {
                                outString.Append(val[j]);
                            }
                        }
                        val = outString.ToString();
                    }
                    strValues[i] = val;
                }
            }
            return strValues;
        }
    }


    /// <summary>
    /// Migration state: whether to migrate, the marker file path, the old version name and two logs
    /// for the marker files. The fields are readonly, so a change replaces the whole value, and
    /// copies share the StringBuilders.
    /// </summary>
    public struct Migration
    {
        public readonly bool shouldMigrate;
        public readonly string markeFile;
        public readonly StringBuilder textToMarkerFile;
        public readonly StringBuilder textToMigrationOfFiles;
        public readonly string oldVersion;

        /// <summary>
        /// Defaults to no marker file and the old version "v51".
        /// </summary>
        public Migration(bool shouldMigrate):this(shouldMigrate, null, "v51")
        {
        }

        public Migration(bool shouldMigrate, string markeFile, string oldVersion)
        {
            this.shouldMigrate = shouldMigrate;
            this.markeFile = markeFile;
            this.oldVersion = oldVersion;
            this.textToMarkerFile = new StringBuilder();
            this.textToMigrationOfFiles = new StringBuilder();
        }
    }
}
