using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace RallaVik
{
    /// <summary>
    /// A named timer that runs from its creation until Stop, with named part timers inside it
    /// (Start begins one, StopLast ends the latest); TimerUtil writes what it measured to the time
    /// log.
    /// </summary>
    public class TimerGroup
    {
        private readonly string name;
        private readonly Stopwatch watch = Stopwatch.StartNew();
        private readonly List<Tuple<string, Stopwatch>> parts = new List<Tuple<string, Stopwatch>>();
        private readonly Stack<Stopwatch> running = new Stack<Stopwatch>();

        public TimerGroup(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Written after the group's name in the log.
        /// </summary>
        public string Description { get; set; }

        public void Start(string partName)
        {
            Stopwatch part = Stopwatch.StartNew();
            parts.Add(Tuple.Create(partName, part));
            running.Push(part);
        }

        /// <summary>
        /// Stops the part timer started last that still runs.
        /// </summary>
        public void StopLast()
        {
            if (running.Count > 0)
                running.Pop().Stop();
        }

        /// <summary>
        /// Stops the group and every part timer still running.
        /// </summary>
        public void Stop()
        {
            while (running.Count > 0)
                running.Pop().Stop();
            watch.Stop();
        }

        public long ElapsedMillisecond()
        {
            return watch.ElapsedMilliseconds;
        }

        /// <summary>
        /// The group's line ("name (description): n ms"), then one indented line a part.
        /// </summary>
        public string PrintAll()
        {
            var text = new StringBuilder(name);
            if (!string.IsNullOrEmpty(Description))
                text.Append(" (").Append(Description).Append(')');
            text.Append(": ").Append(ElapsedMillisecond()).Append(" ms").Append(Environment.NewLine);
            foreach (Tuple<string, Stopwatch> part in parts)
                text.Append("    ").Append(part.Item1).Append(": ").Append(part.Item2.ElapsedMilliseconds).Append(" ms").Append(Environment.NewLine);
            return text.ToString();
        }
    }
}
