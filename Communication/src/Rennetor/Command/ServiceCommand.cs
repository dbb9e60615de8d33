using System.Collections.Generic;

namespace Rennetor.Command
{
    /// <summary>
    /// Asks the server for the services with the given ids (80: the session's information),
    /// with the service parameters, if any, as command parameters.
    /// </summary>
    public class ServiceCommand : BridgeCommand
    {
        public ServiceCommand(Dictionary<string, object> parameters, int[] services)
            : base(CommandType.SERVICE)
        {
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    AddParameter(parameter.Key, parameter.Value);
                }
            }
            AddParameter("Services", services);
        }
    }
}
