/*
 * Takes a property string through a write-only setter and exposes its kind, name and key lookups;
 * ExtractValues turns any string into a StringDictionary.
 */
using System.Collections.Specialized;

namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IPropertiesUtil {
        string Property { set; }
        StringDictionary ExtractValues(string str);
        string Get(string key);
        string GetKind();
        string GetName();
        StringDictionary GetValues();
    }
}
