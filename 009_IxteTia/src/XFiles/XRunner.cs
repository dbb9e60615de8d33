using System;
using System.Threading;
using IxteTia.Bridge;
using Rennetor.Logging;

namespace IxteTia.XFiles
{
    /// <summary>
    /// Plays an X on its own thread against the desktop's first main window: the server is told
    /// to enter X mode (InitXCommand, with the file's reset flag and the run's number), the X is
    /// played, and a file in dual mode is played a second time. The errors are counted by the X
    /// and handed to its XInfo.
    /// </summary>
    public class XRunner
    {
        public void Run(X x, XInfo xInfo)
        {
            x.MainWindow = XPlayer.MainWindow;
            x.Player = new XPlayer();
            x.XInfo = xInfo;
            xInfo.SetTestErrorCounter(x);
            Thread thread = new Thread(() => Play(x, xInfo));
            thread.IsBackground = true;
            thread.Name = "XPlayer";
            thread.Start();
        }

        private static void Play(X x, XInfo xInfo)
        {
            XPlayer.XModality = true;
            try
            {
                int step = 0;
                do
                {
                    x.RunAndWait(new InitXCommand(x.MainWindow, xInfo.Reset, step));
                    x.Run();
                    step++;
                }
                while (xInfo.Repeat());
            }
            catch (Exception e)
            {
                x.AddError(e);
            }
            finally
            {
                XPlayer.XModality = false;
                XDialog.Current = null;
            }
            Logger.Log("X-file '" + xInfo.Name + "' played, " + xInfo.GetErrourCount() + " error(s).");
        }
    }
}
