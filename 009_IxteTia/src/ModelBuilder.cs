using Rennetor.NData;

namespace IxteTia
{
    /// <summary>
    /// The model a main window builds: the tag of the model it shows, taken from the server's
    /// window data. A conflict on that model refreshes the window (DesktopAnswerHandler).
    /// </summary>
    public class ModelBuilder
    {
        /// <summary>
        /// Null until the server names the window's model.
        /// </summary>
        public string ModelTag { get; private set; }

        public void ApplyChanges(NMainWindow nMainWindow)
        {
            if (nMainWindow.ModelTag != null)
            {
                ModelTag = nMainWindow.ModelTag;
            }
        }
    }
}
