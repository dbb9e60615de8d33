/// <summary>
/// Holds four internal static string-to-int dictionaries; none has an initializer, so each stays
/// null until it is assigned.
/// </summary>
class LookupTables
{

 internal static System.Collections.Generic.Dictionary<string, int> FirstTable;

 internal static System.Collections.Generic.Dictionary<string, int> SecondTable;

 internal static System.Collections.Generic.Dictionary<string, int> ThirdTable;

 internal static System.Collections.Generic.Dictionary<string, int> FourthTable;



}
