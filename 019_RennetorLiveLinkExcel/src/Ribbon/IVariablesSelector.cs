/*
 * A command contract that exposes, read-only, a selection flag and an int array of chosen name
 * positions.
 */
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
#region model variable selection

    public interface IVariablesSelector : ICommand
    {
        bool IsSelected { get; }

        int[] SelectedNames { get; }
    }

#endregion
}
