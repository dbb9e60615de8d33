using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using RallaVik;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Tests.Excel
{
    /// <summary>
    /// The add-in's services as its builder gives them, over an Excel stand-in with one empty
    /// workbook: the builder reaches Excel through the application it was given, as the add-in's
    /// own builder does through its host. The installation that the registry names holds the
    /// Util assembly that the localisation loads.
    /// </summary>
    sealed class ExcelHost : CoreServiceBuilder, IDisposable
    {
        public readonly Application Excel = new Application();

        public ExcelHost()
        {
            var bin = Path.Combine(Tests.RallaVik.TestInstall.Root, "bin", "win64");
            if (!File.Exists(Path.Combine(bin, "Util.dll")))
            {
                Directory.CreateDirectory(bin);
                File.Copy(typeof(SystemUtil).Assembly.Location, Path.Combine(bin, "Util.dll"));
            }
            // Mono binds an assembly's reference once for all domains: Core's reference to Util is
            // bound here, to the tests' Util, before the localisation's domain binds it to the
            // copy above (Core's methods that take Util's types would then not be found).
            typeof(CsServerExceptionInfoResolver).GetMethod("GetCsServerExceptionMessage").GetParameters();
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Rennetor\RENNETOR53", "COMSOLROOT", Tests.RallaVik.TestInstall.Root);
            Excel.Workbooks.Add();
        }

        public void Dispose()
        {
            // Values, not keys: Mono's registry keeps deleted keys in its cache and fails on them later.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rennetor\RENNETOR53", true))
                foreach (string name in new[] { "COMSOLROOT" })
                    key?.DeleteValue(name, false);
        }

        public Workbook Book
        {
            get { return Excel.ActiveWorkbook; }
        }

        public Worksheet Sheet
        {
            get { return (Worksheet)Excel.ActiveSheet; }
        }

        public Range Cell(string address)
        {
            return Sheet.Range[address];
        }

        public string[] NameList()
        {
            return Book.Names.Cast<Name>().Select(n => n.Name).ToArray();
        }

        public override IExcelActive CreateExcelActive()
        {
            return new ExcelActiveCore(Excel);
        }
    }
}
