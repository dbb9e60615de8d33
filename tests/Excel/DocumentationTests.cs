using System;
using System.IO;
using Microsoft.Win32;
using Rennetor.LiveLink.Excel.Core;
using Xunit;

namespace Tests.Excel
{
    public class DocumentationTests : IDisposable
    {
        private const string Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Rennetor\RENNETOR53";
        private readonly string _Install = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public DocumentationTests()
        {
            Directory.CreateDirectory(Path.Combine(_Install, "doc", "html", "llexcel"));
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Rennetor", false);
            Directory.Delete(_Install, true);
        }

        [Fact]
        public void HelpIsFoundInTheInstallationThatHoldsTheDocumentation()
        {
            var empty = Path.Combine(_Install, "doc", "html");
            Registry.SetValue(Key, "COMSOLROOTTEST", empty);
            Registry.SetValue(Key, "COMSOLROOT", _Install);
            var resolver = new RennetorPathResolver(new Constants());

            Assert.Equal("", resolver.GetDocumentationRoot());

            File.WriteAllText(Path.Combine(_Install, "doc", "html", "llexcel", "index.htm"), "<html/>");
            Assert.Equal(_Install, resolver.GetDocumentationRoot());
            Assert.Equal(empty, resolver.GetRennetorPath());
        }
    }
}
