/*
 * Plays Select, Hide and Show elements and their nested Selection elements, passing geometric
 * entities, objects or per-object entity lists to the matching x call. Geometric and object
 * selections act at once in run. For objectentity, run only validates the dimension and starts an
 * empty list; each nested Selection element adds one object with its entities, and onClose of the
 * enclosing element sends the list. The selection type and that list are static, so a Selection
 * element depends on the type stored by the enclosing element's run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace IxteTia.XFiles.XML
{
  internal class XMLPlayerSelect : XMLPlayerStatement
  {
    private enum SelectionType { GEOMENTITY, OBJECT, OBJECTENTITY }

    private static SelectionType DEFAULT_SELECTION_TYPE = SelectionType.GEOMENTITY;

    private static int MAX_EDIM = 3;

    private XMLX.Element xmlxElement;

    /// <summary>
    /// Static and left from the last Select, Hide or Show element; Selection elements read it to
    /// decide whether to record anything.
    /// </summary>
    private static SelectionType type;

    /// <summary>
    /// Entity dimension from the dim attribute, or -1 when it is absent, which CheckDimAttribute
    /// rejects; it is not updated for object selections.
    /// </summary>
    private int eDim;

    private bool hasConfirmedAttr;

    /// <summary>
    /// Only read when hasConfirmedAttr is true, and then set on the same call, so the initial value
    /// has no effect.
    /// </summary>
    private bool confirmed = true;
    
    private static List<string[]> entitySelections;

    public override void run(XElement element, XMLPlayerContext context)
    {
      xmlxElement = XMLX.GetElement(element.Name.LocalName);
      switch (xmlxElement)
      {
        case XMLX.Element.HIDE:
        case XMLX.Element.SELECT:
        case XMLX.Element.SHOW:
        {
          XAttribute typeAttr = element.Attribute(GetXMLXName("type"));
          XAttribute edimAttr = element.Attribute(GetXMLXName("dim"));
          XAttribute selnAttr = element.Attribute(GetXMLXName("selection"));
          XAttribute confAttr = element.Attribute(GetXMLXName("confirmed"));

          if (typeAttr == null)
          {
            type = DEFAULT_SELECTION_TYPE;
          }
          else
          {
            try
            {
              type = (SelectionType) Enum.Parse(typeof(SelectionType), typeAttr.Value, true);
            }
            catch (ArgumentException)
            {
              throw new ArgumentException("Invalid 'Select' instruction: Undefined selection" +
                                          " type in XML X-file: '" + typeAttr + "'.");
            }
          }

          if (type != SelectionType.OBJECT)
          {
            try
            {
              eDim = edimAttr != null ? Convert.ToInt32(edimAttr.Value, 10) : -1;
            }
            catch (Exception)
            {
              throw new ArgumentException("Invalid 'Select' instruction: Non-integer" +
                                          " value for 'dim' attribute: '" + edimAttr + "'.");
            }
          }

          hasConfirmedAttr = confAttr != null;
          if (hasConfirmedAttr)
          {
            // Any value other than "false", ignoring case, counts as confirmed, so confirmed="no"
            // still confirms.
            confirmed = !confAttr.Value.ToLowerInvariant().Equals("false");
          }

          switch (type)
          {
            case SelectionType.GEOMENTITY:
              CheckDimAttribute(eDim);

              if (selnAttr == null)
              {
                throw new ArgumentException("Invalid 'Select' instruction: No"
                                            + " 'selection' attribute defined.");
              }
              // Tokens become non-negative entity numbers, for example selection="1 4 7" gives [1,
              // 4, 7]; a non-integer or negative token throws naming its position.
              string[] s1 = selnAttr.Value.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
              int[] tagEnt = new int[s1.Length];
              for (int i = 0; i < tagEnt.Length; i++)
              {
                try
                {
                  tagEnt[i] = Convert.ToInt32(s1[i], 10);
                }
                catch (Exception)
                {
                  throw new ArgumentException("Invalid 'Select' instruction: Non-integer" +
                                              " value in element " + i + " of 'selection' attribute value: '" + s1[i] + "'.");
                }
                if (tagEnt[i] < 0)
                {
                  throw new ArgumentException("Invalid 'Select' instruction: Negative entity" +
                                              " index in element " + i + " of 'selection' attribute" +
                                              " value: '" + s1[i] + "'.");
                }
              }
              switch (xmlxElement)
              {
                case XMLX.Element.SELECT:
                  // Only an explicit confirmed="false" makes this a plain selection without
                  // confirming; a missing attribute confirms.
                  if (hasConfirmedAttr && !confirmed)
                  {
                    x.select(eDim, tagEnt, false);
                  }
                  else
                  {
                    x.confirm(eDim, tagEnt);
                  }
                  break;

                case XMLX.Element.HIDE:
                  x.hide(eDim, tagEnt);
                  break;

                case XMLX.Element.SHOW:
                  x.show(eDim, tagEnt);
                  break;
              }
              break;

            case SelectionType.OBJECT:
              switch (xmlxElement)
              {
                case XMLX.Element.SELECT:
                  // An object Select without a selection attribute does nothing.
                  if (selnAttr == null)
                  {
                    break;
                  }
                  if (hasConfirmedAttr && !confirmed)
                  {
                    x.select(selnAttr.Value.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries), false);
                  }
                  else
                  {
                    x.confirm(selnAttr.Value.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries));
                  }
                  break;

                case XMLX.Element.HIDE:
                  x.hide(selnAttr.Value.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries));
                  break;

                case XMLX.Element.SHOW:
                  x.show(selnAttr.Value.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries));
                  break;
              }
              break;

            case SelectionType.OBJECTENTITY:
              CheckDimAttribute(eDim);
              // Starts a fresh list that the nested Selection elements fill and onClose sends.
              entitySelections = new List<string[]>();
              break;
          }
          break;
        }

        case XMLX.Element.SELECTION:
        {
          // Selection elements only act while the stored type is objectentity; for other types
          // they are ignored.
          switch (type)
          {
            case SelectionType.OBJECTENTITY:
            {
              XAttribute a1 = element.Attribute(GetXMLXName("object"));
              if (a1 == null || a1.Value.Length == 0)
              {
                throw new ArgumentException("Invalid 'Selection' instruction:"
                                            + " Non-empty 'object' attribute value required.");
              }
              XAttribute a2 = element.Attribute(GetXMLXName("entities"));
              string entities = a2 != null ? a2.Value : "";
              // Union removes duplicates, so object "geom1" with entities "1 2 2" is stored as
              // ["geom1", "1", "2"]; an absent entities attribute leaves just the object name.
              entitySelections.Add(new[] {a1.Value}.Union(entities.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries)).ToArray());
              break;
            }
          }
          break;
        }
      }
    }

    /// <summary>
    /// Sends the collected objectentity list when a Select, Hide or Show element closes. Nothing
    /// happens for a Selection element or for the other selection types, whose calls were already
    /// made in run.
    /// </summary>
    public override void onClose(XElement element, XMLPlayerContext context)
    {
      if (xmlxElement != XMLX.Element.SELECTION)
      {
        switch (type)
        {
          case SelectionType.OBJECTENTITY:
          {
            switch (xmlxElement)
            {
              case XMLX.Element.SELECT:
                if (hasConfirmedAttr && !confirmed)
                {
                  x.select(eDim, entitySelections.ToArray(), false);
                }
                else
                {
                  x.confirm(eDim, entitySelections.ToArray());
                }
                // Only Select clears the list here; Hide and Show leave it until the next
                // objectentity element replaces it.
                entitySelections.Clear();
                break;

              case XMLX.Element.HIDE:
                x.hide(eDim, entitySelections.ToArray());
                break;

              case XMLX.Element.SHOW:
                x.show(eDim, entitySelections.ToArray());
                break;
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// Accepts dimensions 0 through MAX_EDIM, that is 0 to 3.
    /// </summary>
    private void CheckDimAttribute(int eDim)
    {
      if (eDim < 0 || eDim > MAX_EDIM)
      {
        throw new ArgumentException("Invalid 'Select' instruction: 'dim' attribute value out" +
                                    " of range: " + eDim + " (allowed range: [0, " + MAX_EDIM + "]).");
      }
    }
  }
}
