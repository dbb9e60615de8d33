using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools;
using Rennetor.LiveLink.Excel.Ribbon;

namespace ExcelHost
{
    /// <summary>
    /// Does Excel's part for the add-in: opens a workbook in the Excel stand-in, loads ThisAddIn
    /// as Excel would (custom UI, the ribbon's onLoad, startup), clicks the ribbon ids named on the
    /// command line (a dynamic menu item as id:tag) through the callbacks the ribbon XML names,
    /// and prints the cells, comments, names and pictures left on the sheet, and the dialogs the
    /// commands showed (each closed as a user would, with its default answer).
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            var excel = new Microsoft.Office.Interop.Excel.Application();
            excel.Workbooks.Add();
            var addIn = new ThisAddIn(excel, new CustomTaskPaneCollection());

            var ribbon = addIn.CreateRibbonExtensibilityObject();
            var customUI = XDocument.Parse(ribbon.GetCustomUI("Microsoft.Excel.Workbook"));
            Invoke(ribbon, customUI.Root.Attribute("onLoad").Value, new RibbonUI());
            addIn.Startup();
            foreach (var pane in addIn.CustomTaskPanes.Where(p => p.Visible))
            {
                Console.WriteLine("pane: {0}", pane.Title);
            }

            CloseDialogs();
            foreach (var arg in args)
            {
                var id = arg.Split(':')[0];
                var tag = arg.Contains(':') ? arg.Substring(id.Length + 1) : null;
                var control = customUI.Descendants().FirstOrDefault(e => (string)e.Attribute("id") == id);
                if (control == null)
                {
                    Console.WriteLine("{0}: no such control", id);
                    continue;
                }
                var onAction = (string)control.Attribute("onAction") ?? "DynamicMenuItemSelected";
                Console.WriteLine("click {0} -> {1}", arg, onAction);
                try
                {
                    Invoke(ribbon, onAction, new RibbonControl(id, tag));
                }
                catch (TargetInvocationException e)
                {
                    // Excel reports a callback's failure and goes on.
                    Console.WriteLine("error: {0}: {1}", e.InnerException.GetType().Name, e.InnerException.Message);
                }
            }

            PrintSheet((Worksheet)excel.ActiveSheet);
            addIn.Shutdown();
            return 0;
        }

        private static void Invoke(object ribbon, string callback, object argument)
        {
            ribbon.GetType().GetMethod(callback, BindingFlags.Public | BindingFlags.Instance, null, new[] { argument.GetType().GetInterfaces().First() }, null)
                .Invoke(ribbon, new[] { argument });
        }

        /// <summary>
        /// The user's part: every dialog a command shows is read out and closed.
        /// </summary>
        private static void CloseDialogs()
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    Console.WriteLine("dialog: {0}: {1}", form.Text, string.Join(" | ", Texts(form).Where(t => t.Length > 0)));
                    form.Close();
                }
            };
            timer.Start();
        }

        private static System.Collections.Generic.IEnumerable<string> Texts(Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (!(child is Button))
                {
                    yield return child.Text;
                }
                foreach (var text in Texts(child))
                {
                    yield return text;
                }
            }
        }

        private static void PrintSheet(Worksheet sheet)
        {
            var used = sheet.UsedRange;
            foreach (Microsoft.Office.Interop.Excel.Range cell in used)
            {
                if (cell.Value2 != null)
                {
                    Console.WriteLine("cell {0} = {1}", cell.Address[false, false], cell.Value2);
                }
            }
            foreach (Comment comment in sheet.Comments)
            {
                Console.WriteLine("comment {0}: {1}", ((Microsoft.Office.Interop.Excel.Range)comment.Parent).Address[false, false], comment.Text().Replace("\n", "; "));
            }
            foreach (Name name in ((Workbook)sheet.Parent).Names)
            {
                Console.WriteLine("name {0} = {1}", name.Name, name.RefersTo);
            }
            foreach (Shape shape in sheet.Shapes)
            {
                Console.WriteLine("picture {0}", shape.Name);
            }
        }

        /// <summary>
        /// The ribbon handle that Excel gives onLoad; the example draws no ribbon, so there is
        /// nothing to redraw.
        /// </summary>
        private sealed class RibbonUI : IRibbonUI
        {
            public void Invalidate()
            {
            }

            public void InvalidateControl(string ControlID)
            {
            }

            public void ActivateTab(string ControlID)
            {
            }
        }
    }
}
