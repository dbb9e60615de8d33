/*
 * Plays a 'RunTestMethod' element by running the named method of the context's test class through
 * the main window's command manager and waiting for it inside x.Player.Execute. An optional
 * argument attribute is passed along with the command.
 */
using System;
using System.Xml.Linq;
using IxteTia.Bridge;

namespace IxteTia.XFiles.XML
{
  public class XMLPlayerRunTestMethod : XMLPlayerStatement
  {
    public override void run(XElement element, XMLPlayerContext context)
    {
      XAttribute attrName = element.Attribute(GetXMLXName("name"));
      if (attrName == null)
      {
        throw new ArgumentException("Invalid 'RunTestMethod' instruction: Required 'name' attribute missing.");
      }

      string tm = attrName.Value;
      // The method id is qualified by the context name, for example name "run" in context "model1"
      // gives "model1#run".
      string testMethod = context.Name + "#" + tm;

      if (element.Attribute(GetXMLXName("argument")) == null)
      {
        x.Player.Execute(() =>
        {
          x.MainWindow.CommandManager.RunAndWait(
            new RunTestMethodCommand(context.TestClass, testMethod,
              true));
        });
      }
      else
      {
        x.Player.Execute(() =>
        {
          x.MainWindow.CommandManager.RunAndWait(
            new RunTestMethodCommand(context.TestClass, testMethod,
              true, element.Attribute(GetXMLXName("argument")).Value));
        });
      }      
    }
  }
}
