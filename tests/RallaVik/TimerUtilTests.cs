/*
 * Times one nested step and checks that TimerUtil appends the measured group to the file named by
 * cs.clienttimelog. The property and the file are removed in finally.
 */
using System.IO;
using System.Threading;
using RallaVik;
using Xunit;

namespace Tests.RallaVik
{
    public class TimerUtilTests
    {
        [Fact]
        public void MeasuredGroupIsAppendedToTheTimeLog()
        {
            string log = Path.GetTempFileName();
            try
            {
                SystemUtil.SetProperty("cs.clienttimelog", log);
                // Read is started inside the Open group and stopped before the group itself is
                // stopped.
                var timer = new TimerGroup("Open");
                timer.Start("Read");
                Thread.Sleep(20);
                timer.StopLast();
                timer.Stop();
                TimerUtil.GetInstance().UpdateLog(timer, "done");
                string text = File.ReadAllText(log);
                // The log starts with the group name, lists the child indented by four spaces, and
                // ends with the message passed to UpdateLog.
                Assert.StartsWith("Open: ", text);
                Assert.Contains("    Read: ", text);
                Assert.EndsWith("done", text);
            }
            finally
            {
                SystemUtil.ClearProperty("cs.clienttimelog");
                File.Delete(log);
            }
        }
    }
}
