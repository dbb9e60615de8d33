using System.Collections.Generic;
using MineLia.Controls;

namespace MineLia
{
    /// <summary>
    /// Holds the definitions of the main window's perspectives.
    /// </summary>
    public interface IPerspectiveDefinitionContainer
    {
        Dictionary<PerspectiveUtil.PerspectiveType, PerspectiveDefinition> PerspectiveDefinition { get; }
    }
}
