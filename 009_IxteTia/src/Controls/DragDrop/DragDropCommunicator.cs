using System;
using System.Collections;
using System.Collections.Generic;
using Rennetor.Command;
using Rennetor.NData;
using Rennetor.Communication.Util;

namespace IxteTia.Controls.DragDrop
{
    /// <summary>
    /// Sends the drag and drop commands of the desktop and reads the back end's reply: a truth
    /// value (may the drag start) or strings (the operation and the feedback), from the answer's
    /// value map under "BooleanValue" and "StringArray".
    /// </summary>
    public static class DragDropCommunicator
    {
        public class Reply
        {
            public bool BooleanValue { get; set; }

            public string[] StringArray { get; set; }
        }

        /// <summary>
        /// Runs the command, waits for the answer and returns its values; an answer without values
        /// reads as false and no strings.
        /// </summary>
        public static Reply Get(BridgeCommand command)
        {
            CommandAnswer answer = App.DesktopApplication.CommandManager.RunAndWait(command);
            Reply reply = new Reply { StringArray = new string[0] };
            if (answer == null || answer.Jsonmap == null)
            {
                return reply;
            }
            Dictionary<string, object> values = JSONConverter.fromJSON(answer.Jsonmap);
            object value;
            if (values.TryGetValue("BooleanValue", out value) && value != null)
            {
                reply.BooleanValue = Convert.ToBoolean(value);
            }
            if (values.TryGetValue("StringArray", out value) && value is IEnumerable && !(value is string))
            {
                List<string> strings = new List<string>();
                foreach (object s in (IEnumerable)value)
                {
                    strings.Add(s == null ? null : s.ToString());
                }
                reply.StringArray = strings.ToArray();
            }
            return reply;
        }

        /// <summary>
        /// Sends the command without waiting for an answer.
        /// </summary>
        public static void Set(BridgeCommand command)
        {
            App.DesktopApplication.CommandManager.Run(command);
        }
    }
}
