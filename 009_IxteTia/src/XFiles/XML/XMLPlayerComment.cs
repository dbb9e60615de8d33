/*
 * Plays a 'Comment' element by passing its content, its lowercase type name and a type-specific
 * detail string to x.comment. The type attribute, parsed case-insensitively and defaulting to
 * public, selects how the detail is built. Public and internal get a refers-to keyword, paragraph
 * gets a paragraph style name, table gets a key/value list of table attributes, and docxml gets an
 * empty string. Non-blank comments may be skipped entirely when LocaleSkip says so.
 */
using System;
using System.Text;
using System.Xml.Linq;

namespace IxteTia.XFiles.XML
{
  internal class XMLPlayerComment : XMLPlayerStatement
  {
    private enum Paragraph { bodytext, bullet, equation, figurecaption, h2, h3, h4, h5, numbered }

    private enum Ref { PREVIOUS, NEXT, NEXTSECTION, APPEND }

    private enum Type { DOCXML, PUBLIC, INTERNAL, PARAGRAPH, TABLE }

    private static Type DEFAULT_TYPE = Type.PUBLIC;

    private static Ref DEFAULT_REF = Ref.PREVIOUS;

    public override void run(XElement element, XMLPlayerContext context)
    {
      // Joins the string form of every child node, so nested elements keep their markup in the
      // comment text.
      string comment = String.Join("", element.Nodes());

      // Blank comments are never skipped by locale, so they still reach x.comment.
      if (comment.Trim().Length > 0 && LocaleSkip(element))
      {
        return;
      }

      XAttribute typeAttribute = element.Attribute(GetXMLXName("type"));
      Type type;
      if (typeAttribute == null)
      {
        type = DEFAULT_TYPE;
      }
      else
      {
        try
        {
          type = (Type) Enum.Parse(typeof(Type), typeAttribute.Value, true);
        }
        catch (ArgumentException)
        {
          throw new ArgumentException("Invalid 'Comment' instruction: Invalid value of optional" +
                                      " 'type' attribute in XML X-file: '" + typeAttribute + "'." +
                                      " Supported values: 'public' (default), 'internal', and 'paragraph'.");
        }
      }

      string detail = null;

      switch (type)
      {
        case Type.PUBLIC:
        case Type.INTERNAL:
          {
            detail = "";

            XAttribute refAttribute = element.Attribute(GetXMLXName("refersto"));

            if (refAttribute != null)
            {
              try
              {
                Ref referTo = (Ref) Enum.Parse(typeof(Ref), refAttribute.Value, true);
                // The default, previous, is sent as an empty detail; any other value goes as its
                // lowercase name, for example refersto="NextSection" gives "nextsection".
                if (referTo != DEFAULT_REF)
                {
                  detail = referTo.ToString().ToLowerInvariant();
                }
              }
              catch (ArgumentException)
              {
                throw new ArgumentException("Invalid 'Comment' instruction: Invalid value of optional" +
                                            " 'refersto' attribute in XML X-file: '" + refAttribute + "'." +
                                            " Supported values: 'previous' (default), 'next', 'nextsection'," +
                                            " and 'append'.");
              }
            }
            break;
          }

        case Type.PARAGRAPH:
          {
            XAttribute nameAttribute = element.Attribute(GetXMLXName("name"));
            if (nameAttribute != null && nameAttribute.Value.Trim().Length > 0)
            {
              try
              {
                // The parsed name replaces the attribute text, so "H2" is sent as "h2". A parse
                // failure leaves detail null and falls through to the error below, as does a
                // missing or blank name.
                Paragraph para = (Paragraph) Enum.Parse(typeof(Paragraph), nameAttribute.Value, true);
                detail = para.ToString();
              }
              catch (ArgumentException)
              {
              }
            }
            if (detail == null)
            {
              throw new ArgumentException(
                "Invalid 'Comment' instruction of type 'paragraph': Invalid value of 'name'" +
                " attribute in XML X-file: '" + (nameAttribute != null ? nameAttribute.Value : "null") +
                "'." + " Supported values: 'bodytext', 'bullet', 'equation', 'figurecaption', 'h2', 'h3'" +
                ", 'h4', and 'h5'.");
            }
            break;
          }

        case Type.TABLE:
          {
            detail = "";
            StringBuilder sb = new StringBuilder();
            // Keys and values are joined into one flat string with this separator, for example
            // skipcols="2 3" and weights="1 2" give "skipcols@@2 3@@weights@@1 2".
            string keyValueSep = "@@";

            XAttribute a = element.Attribute(GetXMLXName("skipcols"));
            if (a != null)
            {
              string ss = a.Value.Trim();
              string[] cs = ss.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
              foreach (var c in cs)
              {
                int i;
                // Every space-separated token must be an integer of at least 1, but the trimmed
                // original text, not the parsed numbers, is what gets sent.
                if (!Int32.TryParse(c, out i) || i < 1)
                {
                  throw new ArgumentException("Invalid 'Comment' instruction of type 'table': optional 'skipcols' " +
                                              "attribute value '" + ss + "' is not a space-separated set of positive integers.");
                }
              }
              if (ss.Length > 0)
              {
                sb.Append("skipcols").Append(keyValueSep).Append(ss);
              }
            }

            AppendAttr(element, sb, keyValueSep, "nonbreaking");
            AppendAttr(element, sb, keyValueSep, "weights");

            detail = sb.ToString();
            break;
          }

        case Type.DOCXML:
          {
            detail = "";
            break;
          }
      }

      x.comment(comment, type.ToString().ToLowerInvariant(), detail);
    }

    /// <summary>
    /// Appends name, separator and trimmed value for a non-blank attribute, putting a separator
    /// first only when the builder already holds an entry; missing or blank attributes add nothing.
    /// </summary>
    private static void AppendAttr(XElement element, StringBuilder sb, string sep, string name)
    {
      XAttribute a = element.Attribute(GetXMLXName(name));
      if (a != null)
      {
        string s = a.Value.Trim();
        if (s.Length > 0)
        {
          if (sb.Length > 0)
          {
            sb.Append(sep);
          }
          sb.Append(name).Append(sep).Append(s);
        }
      }
    }
  }
}
