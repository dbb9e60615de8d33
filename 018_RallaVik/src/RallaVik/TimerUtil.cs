/*
 * Appends timer output to a log file named by the "cs.clienttimelog" property, through one shared
 * instance created on first request; a lock serializes the appends, and nothing is written when
 * the property is null or no time has elapsed.
 */
using System;
using System.IO;

namespace RallaVik
{
    public class TimerUtil
    {
        private readonly object SyncLock = new object();
        private static TimerUtil instance;
        public static TimerUtil GetInstance()
        {
            if (instance==null)
            {
                instance = new TimerUtil();
            }
            return instance;
        } 
        public void UpdateLog(TimerGroup timer)
        {
            // Same as the two-argument overload with an empty message.
            UpdateLog(timer,"");
        }
        public void UpdateLog(TimerGroup timer,String msg)
        {
                lock (SyncLock)
                {
                string logfile = SystemUtil.GetProperty("cs.clienttimelog");
                if (null!=logfile)
                {
                    // Timers reporting zero elapsed milliseconds are skipped.
                    if (timer.ElapsedMillisecond()>0)
                    {
                        // The message follows the PrintAll output directly, with no separator
                        // added.
                        System.IO.File.AppendAllText(logfile, timer.PrintAll() + msg);
                    }                        
                }
            }
        }
    }

}
