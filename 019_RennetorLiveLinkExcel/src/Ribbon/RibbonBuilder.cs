/*
 * Two contracts for ribbon control state, both keyed by control-name strings. One exposes
 * visibility and dynamic menu content. The other sets enable and visibility maps from load,
 * connection and model-cell flags.
 */
using System.Collections.Generic;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public interface IRibbonBuilder : ICommand
    {
        IDictionary<string, bool> ControlVisibleState { get; }

        DynamicMenuContent DynamicMenuContent { get; }
    }

    internal interface IRibbonControlStateBuilder
    {
        /// <summary>
        /// protectAlwaysOnControls is optional with a default of true. C# compiles that default
        /// into each call that omits it.
        /// </summary>
        void SetEnableState(bool enable, bool modelIsLoaded, bool isConnected, bool isModelCellFound, bool protectAlwaysOnControls = true);

        IDictionary<string, bool> ControlEnableState { get; }

        IDictionary<string, bool> ControlVisibleState { get; }
    }
}
