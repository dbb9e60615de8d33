/*
 * Plays model-tree elements, choosing the action from the element name suffix after "ModelTree"
 * and the node paths from its attributes, then calling the matching x tree method.
 */
using System;
using System.Xml.Linq;
using RallaVik;

namespace IxteTia.XFiles.XML
{
  public class XMLPlayerModelTree : XMLPlayerStatement
  {
    private enum ActionType { CLEAR, COLLAPSE, EXPAND, SELECT, UNASSIGNED }

    private static ActionType DEFAULT_ACTION = ActionType.SELECT;

    public override void run(XElement element, XMLPlayerContext context)
    {
      string type = element.Name.LocalName;
      // For example "ModelTreeExpand" yields "Expand" and EXPAND, while plain "ModelTree" yields
      // an empty suffix and the default SELECT.
      string f = type.Substring("ModelTree".Length);

      ActionType action;
      if (f.Length == 0)
      {
        action = DEFAULT_ACTION;
      }
      else
      {
        try
        {
          action = (ActionType) Enum.Parse(typeof(ActionType), f, true);
        }
        catch (Exception)
        {
          throw new ArgumentException("Unsupported model-tree instruction: '" + type + "'.");
        }
      }

      XAttribute tree = null;
      // A nodesdb attribute is preferred when SystemUtil reports a database model; otherwise, or
      // if it is absent, nodes is used.
      if (SystemUtil.IsDBModel())
      {
        tree = element.Attribute(GetXMLXName("nodesdb"));
      }
      if (tree == null)
      {
        tree = element.Attribute(GetXMLXName("nodes"));
      }
      if (tree == null && action != ActionType.CLEAR)
      {
        throw new ArgumentException("Invalid 'ModelTree' instruction of type '" + f + "': Missing 'nodes' attribute.");
      }

      string[] paths = tree != null ? tree.Value.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries) : new string[0];
      // Only select accepts several space-separated paths; collapse and expand receive the raw
      // attribute value.
      if (action != ActionType.SELECT && paths.Length > 1)
      {
        throw new ArgumentException("Invalid 'ModelTree' instruction of type '" + f + "': Multiselect not supported.");
      }

      switch (action)
      {
        case ActionType.CLEAR:
          // Clear ignores any nodes and selects the root path alone.
          x.modelTree(new[] {"/"});
          break;

        case ActionType.COLLAPSE:
          x.collapseTree(tree.Value);
          break;

        case ActionType.EXPAND:
          x.expandTree(tree.Value);
          break;

        case ActionType.SELECT:
          x.modelTree(paths);
          break;

        default:
          throw new ArgumentException("No support for model-tree instruction of type '" + type + "'.");
      }
    }
  }
}
