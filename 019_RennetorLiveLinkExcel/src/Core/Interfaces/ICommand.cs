/*
 * Declares a command contract with a single parameterless, result-free Execute.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface ICommand
    {
        void Execute();
    }
}
