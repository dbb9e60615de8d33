using System;
using System.Collections.Generic;

namespace Rennetor.ComAddIn.AddIn.CommandHandling
{
    /// <summary>
    /// The desktop's commands that the add-in runs by name ("new", "clear_mph_dirty_flag", ...).
    /// The desktop, in an application domain of its own, calls it through a proxy that does not
    /// expire (InitializeLifetimeService null).
    /// </summary>
    public class CommandsHandler : MarshalByRefObject
    {
        private readonly Dictionary<string, Action> m_actions = new Dictionary<string, Action>();

        public override object InitializeLifetimeService()
        {
            return null;
        }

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
