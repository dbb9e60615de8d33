using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// The form editor's state as the server sets it (a formproperty change), named as the form
    /// editor's own changes send it: its widgets by entity path with their places, sizes and
    /// selection ("on" or "off"), its margins, and what of its grid is selected (cells as row,
    /// column pairs). What is not sent stays.
    /// </summary>
    public class NFormProperty
    {
        public List<string> EntityPaths { get; set; }

        public List<string> Selected { get; set; }

        public int[] Xpos { get; set; }

        public int[] Ypos { get; set; }

        public int[] Zpos { get; set; }

        public int[] Width { get; set; }

        public int[] Height { get; set; }

        public int? HorizontalMargin { get; set; }

        public int? VerticalMargin { get; set; }

        public int[] SelectedRows { get; set; }

        public int[] SelectedColumns { get; set; }

        public int[][] SelectedCells { get; set; }
    }
}
