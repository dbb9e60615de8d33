using System.Windows;
using System.Windows.Controls;

namespace IxteTia
{
    /// <summary>
    /// A section of a form: an expander (SectionExpander) with the section's label as its header
    /// and the section's grid (SectionGrid) as its content. IsPreloading is set while a form opens
    /// its sections once to lay them out; expanding then is no user's doing.
    /// </summary>
    public class Section : ContentControl
    {
        public Section()
        {
            SectionLabel = new TextBlock();
            SectionGrid = new Grid();
            SectionGrid.Name = "SectionGrid";
            SectionExpander = new Expander();
            SectionExpander.Name = "SectionExpander";
            SectionExpander.Header = SectionLabel;
            SectionExpander.Content = SectionGrid;
            SectionExpander.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            Content = SectionExpander;
            Focusable = false;
        }

        public TextBlock SectionLabel { get; private set; }

        public Expander SectionExpander { get; private set; }

        public Grid SectionGrid { get; private set; }

        public bool IsPreloading { get; set; }
    }
}
