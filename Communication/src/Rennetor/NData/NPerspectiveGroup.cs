using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// A part of a perspective's layout that holds views: the editor area (documents, its
    /// singleton views first) or a pane of views; its size along each axis in pixels where above
    /// 0, else as a share of the space.
    /// </summary>
    public class NPerspectiveGroup
    {
        public bool EditorArea { get; set; }

        public List<string> Views { get; set; } = new List<string>();

        public List<string> SingletonViews { get; set; } = new List<string>();

        public double[] AbsoluteSize { get; set; } = { 0, 0 };

        public double[] RelativeSize { get; set; } = { 1, 1 };
    }
}
