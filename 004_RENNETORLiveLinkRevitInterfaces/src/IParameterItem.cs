/*
 * Describes one parameter value tied to an element by name and unique id, with a transfer name,
 * unit, value, formula, id and built-in parameter group; UnitLabel and ParameterGroupLabel are
 * read-only.
 */
using System.Windows;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface IParameterItem
	{
		string ElementName { get; set; }
		string ElementUniqueId { get; set; }
		IBuiltInParameterGroup BuiltInParameterGroup { get; }
		string Name { get; set; }
		string TransferName { get; set; }
		string Unit { get; set; }
		string UnitLabel { get; }
		string Value { get; set; }
		string Formula { get; set; }
		string Id { get; set; }
		string ParameterGroupLabel { get; }
	}
}
