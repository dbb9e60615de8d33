using System;
using System.Collections.Generic;

namespace MineLia.Controls
{
    /// <summary>
    /// A part of a perspective's layout that holds views, with its size along each axis: in
    /// pixels where AbsoluteSize is above 0, else as a share of the space (RelativeSize).
    /// </summary>
    public abstract class AbstractPerspectiveObjectGroup
    {
        public List<PerspectiveObjectView> Views { get; } = new List<PerspectiveObjectView>();

        public Double[] AbsoluteSize { get; } = { 0, 0 };

        public Double[] RelativeSize { get; } = { 1, 1 };
    }
}
