using System;
using System.Runtime.InteropServices;
using lanvonor;

namespace cscontext3d
{
    public class ManagedErrorLog
    {
        /// <summary>
        /// Set the error log report level from the given string.
        /// Accepted values: error, warning, info, jni, debug, mousedebug, no.
        /// </summary>
        /// <returns>true if the given level was recognized, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool setReportLevel(string level_)
        {
            ErrorLog.Level eLevel;
            // Matching is exact and case-sensitive, so "Error" or " error" returns false and
            // leaves the current level unchanged. A null level_ throws here.
            if (level_.Equals("error"))
                eLevel = ErrorLog.Level.Error;
            else if (level_.Equals("warning"))
                eLevel = ErrorLog.Level.Warning;
            else if (level_.Equals("info"))
                eLevel = ErrorLog.Level.Info;
            else if (level_.Equals("jni"))
                eLevel = ErrorLog.Level.Jni;
            else if (level_.Equals("debug"))
                eLevel = ErrorLog.Level.Debug;
            else if (level_.Equals("mousedebug"))
                eLevel = ErrorLog.Level.MouseDebug;
            else if (level_.Equals("no"))
                eLevel = ErrorLog.Level.No;
            else
                return false;

            // Only reached for a recognized name, so the log level changes only when true is
            // returned.
            Module1.ErrorLog_setReportLevel(Module1.ErrorLog_getInstance(), eLevel);

            return true;
        }

        /// <summary>
        /// Set if the error log should immediately flush after each new
        /// message.
        /// </summary>
        public static unsafe void flushAfterEachMessage([MarshalAs(UnmanagedType.U1)] bool flag_)
        {
            // Applies to the instance returned by ErrorLog_getInstance, so every user of that log
            // sees the change.
            Module1.ErrorLog_setFlushAfterEachMessage(Module1.ErrorLog_getInstance(), flag_);
        }
    }
}
