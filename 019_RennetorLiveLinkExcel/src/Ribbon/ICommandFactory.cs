/*
 * Creates commands by id, or by id and tag for dynamic ones.
 */
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public interface ICommandFactory {
        ICommand Create(string id);
        ICommand CreateDynamic(string id, string tag);
    }
}
