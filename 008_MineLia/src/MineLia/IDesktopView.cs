using System;
using System.Windows.Controls;

namespace MineLia
{
    /// <summary>
    /// One view (a docked panel) of the desktop's main window.
    /// </summary>
    public interface IDesktopView
    {
        /// <summary>
        /// Puts the grid into the view as its content (a CAD window's view; the desktop's own
        /// views hold their grids already).
        /// </summary>
        void Connect(Grid grid);

        Grid GetMainGrid();

        /// <summary>
        /// The tag of the view's container, by which the server names the view.
        /// </summary>
        String GetViewContainerTag();

        void SetIcon(String image);

        void SetTitle(String title);

        void SetFocus();

        /// <summary>
        /// Whether the view is shown in the current perspective.
        /// </summary>
        Boolean IsViewVisible();

        /// <summary>
        /// Whether closing the view waits for the server's answer.
        /// </summary>
        Boolean BlockingClosing();
    }
}
