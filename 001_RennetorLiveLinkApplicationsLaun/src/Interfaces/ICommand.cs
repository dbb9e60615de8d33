namespace Rennetor.LiveLink.ApplicationsLaunching.Interfaces
{
    /// <summary>
    /// Interface for a command
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Executes this command
        /// </summary>
        void Execute();
    }
}
