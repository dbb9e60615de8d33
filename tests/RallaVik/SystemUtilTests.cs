/*
 * Checks that ParseCommandLineArguments turns -D name=value arguments into properties and returns
 * the other arguments in their order. The properties it sets are cleared in finally because they
 * are process-wide.
 */
using RallaVik;
using Xunit;

namespace Tests.RallaVik
{
    public class SystemUtilTests
    {
        [Fact]
        public void StartArgumentsSetTheClientPropertiesAndNameTheModelToOpen()
        {
            try
            {
                string[] rest = SystemUtil.ParseCommandLineArguments(new[] { "-Dcs.appclient=true", "client", "-Dcs.open=busbar.mph", "test" });
                Assert.Equal(new[] { "client", "test" }, rest);
                Assert.True(SystemUtil.IsApplicationClient());
                // The result pairs the file to open with the name of the property it came from.
                Assert.Equal(new[] { "busbar.mph", "cs.open" }, SystemUtil.GetCommandLineFilename());
            }
            finally
            {
                SystemUtil.ClearProperty("cs.appclient");
                SystemUtil.ClearProperty("cs.open");
            }
        }
    }
}
