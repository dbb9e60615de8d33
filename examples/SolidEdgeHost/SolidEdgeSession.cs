using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Rennetor.Bidirectional.Base;
using SolidEdgeFramework;
using SolidEdgeGeometry;

namespace SolidEdgeHost
{
    /// <summary>
    /// One Solid Edge stand-in with the sample part open and the add-in connected as Solid Edge
    /// connects it: the class registered under the add-in's ProgID, created and handed the
    /// application and its add-in object.
    /// </summary>
    public class SolidEdgeSession
    {
        public const string ProgId = "Rennetor.SolidEdgeAddIn";

        public readonly ApplicationClass Application = new ApplicationClass();
        public readonly AddInClass AddIn = new AddInClass();
        public readonly ISolidEdgeAddIn Connected;

        public SolidEdgeSession(string folder)
        {
            Application.Documents.Open(CreateSampleDocument(folder));
            Connected = (ISolidEdgeAddIn)Activator.CreateInstance(AddInType);
            Connected.OnConnection(Application.AsComObject(), SeConnectMode.seConnectAtStartup, AddIn.AsComObject());
        }

        /// <summary>The add-in class, found by its ProgID in its assembly.</summary>
        public static Type AddInType
        {
            get
            {
                return Assembly.Load("Rennetor.SolidEdgeAddIn").GetTypes()
                    .Single(t => t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(p => p.Value == ProgId));
            }
        }

        /// <summary>The object the add-in serves the simulation side's requests with.</summary>
        public BidirectionalBase Service
        {
            get
            {
                return (BidirectionalBase)AddInType.GetField("_BidirectionalHandler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Connected);
            }
        }

        /// <summary>The buttons of every command bar the add-in added.</summary>
        public CommandBarButton[] Buttons
        {
            get { return AddIn.CommandBars.SelectMany(b => b.Controls.Cast<CommandBarButton>()).ToArray(); }
        }

        /// <summary>The button with that tag or caption in the environment's command bar.</summary>
        public CommandBarButton Button(string name, string environment)
        {
            return AddIn.CommandBars.Where(b => b.Environment == environment)
                .SelectMany(b => b.Controls.Cast<CommandBarButton>()).Single(c => c.Tag == name || c.Caption == name);
        }

        public void Disconnect()
        {
            Connected.OnDisconnection(SeDisconnectMode.seDisconnectAtShutdown);
        }

        /// <summary>What regasm does: runs the add-in's registration function, or its unregistration function.</summary>
        public static void Register(bool register)
        {
            Type attribute = register ? typeof(ComRegisterFunctionAttribute) : typeof(ComUnregisterFunctionAttribute);
            AddInType.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Single(m => m.IsDefined(attribute, false)).Invoke(null, new object[] { AddInType });
        }

        /// <summary>
        /// A part with three variables and two bodies (a visible steel solid and a hidden sheet),
        /// saved as sample.par in the folder.
        /// </summary>
        public static string CreateSampleDocument(string folder)
        {
            var scratch = new ApplicationClass();
            SolidEdgeDocument part = scratch.Documents.Add(DocumentTypeConstants.igPartDocument);
            part.Variables.Add("Length", "20", "mm");
            part.Variables.Add("Width", "10", "mm");
            part.Variables.Add("Count", "4", "");
            part.Bodies.Add(new Body("Body1", true, "Steel", new[] { 12, 7, 30 }, new[] { 9, 5 }, new[] { 8, 3 }));
            part.Bodies.Add(new Body("Sheet", false, "", new[] { 40 }, new[] { 41 }, new[] { 42 }) { Visible = false });
            string file = Path.Combine(folder, "sample.par");
            part.SaveAs(file);
            return file;
        }
    }
}
