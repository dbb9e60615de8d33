using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// A command of a CAD add-in, or the answer to one, carried between the server and the CAD host.
    /// </summary>
    public class CommandAnswerForm
    {
        public string Command { get; set; }

        public string[] Parameters { get; set; }

        public List<int[]> IntMatrix { get; set; }

        public string Answer { get; set; }
    }
}
