using System;
using System.Diagnostics;

namespace RallaVik
{
    /// <summary>
    /// A named timer that runs from its creation; TimerUtil writes what it measured to the time log.
    /// </summary>
    public class TimerGroup
    {
        private readonly string name;
        private readonly Stopwatch watch = Stopwatch.StartNew();

        public TimerGroup(string name)
        {
            this.name = name;
        }

        public long ElapsedMillisecond()
        {
            return watch.ElapsedMilliseconds;
        }

        public string PrintAll()
        {
            return name + ": " + ElapsedMillisecond() + " ms" + Environment.NewLine;
        }
    }
}
