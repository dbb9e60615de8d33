/*
 * Wraps a panel from the control's markup as a simple toolbar, forwarding orientation and
 * appending callers' elements.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxteTia.Controls
{
    public partial class SimpleToolBar : UserControl
    {
        public SimpleToolBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds no value of its own; reads and writes the panel's setting.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return ToolBarPanel.Orientation;
            }
            set
            {
                ToolBarPanel.Orientation = value;
            }
        }

        /// <summary>
        /// Appends to the panel's children, preserving call order.
        /// </summary>
        public void Add(UIElement element)
        {
            ToolBarPanel.Children.Add(element);
        }
    }
}
