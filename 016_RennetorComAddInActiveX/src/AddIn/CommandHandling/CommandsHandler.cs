using System;
using System.Collections.Generic;

namespace Rennetor.ComAddIn.AddIn.CommandHandling
{
    /// <summary>
    /// The desktop's commands that the add-in runs by name ("new", "clear_mph_dirty_flag", ...).
    /// </summary>
    public class CommandsHandler
    {
        private readonly Dictionary<string, Action> m_actions = new Dictionary<string, Action>();

        public void RegisterCommandAction(string name, Action action)
        {
            m_actions[name] = action;
        }

        /// <summary>
        /// Throws for a name that no command was registered under.
        /// </summary>
        public void ExecuteCommandAction(string name)
        {
            Action action;
            if (!m_actions.TryGetValue(name, out action))
            {
                throw new ArgumentException("No command " + name);
            }
            action();
        }
    }
}
